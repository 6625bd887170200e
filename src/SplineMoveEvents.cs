using UnityEngine;

/// <summary>
/// Sits on a walker, beside its EnemyAI; the walker's waypoint event calls PhoneCall.
/// </summary>
public class SplineMoveEvents : MonoBehaviour
{
    public delegate void PhoneCallEvent(MonoBehaviour obj);
    public static event PhoneCallEvent OnPhoneCall;

    public void PhoneCall()
    {
        if (OnPhoneCall != null)
            OnPhoneCall.Invoke(this);
    }
}

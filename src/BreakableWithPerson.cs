using UnityEngine;

/// <summary>
/// A breakable object that holds a person; a hit on it reaches the person with neither shot flag.
/// </summary>
public class BreakableWithPerson : MonoBehaviour
{
    public delegate void EnemyHit(Transform obj, bool isHeadShot, bool isBodyShot, Vector3 attackDir, Vector3 attackerPos);
    public static event EnemyHit OnEnemyHit;

    public Transform person;

    public void Hit(Vector3 attackDir, Vector3 attackerPos)
    {
        if (OnEnemyHit != null)
            OnEnemyHit.Invoke(person, false, false, attackDir, attackerPos);
    }
}

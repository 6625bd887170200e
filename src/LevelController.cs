using UnityEngine;

/// <summary>
/// Holds a hostage pair: when one side is killed, EnemyManager hears which side to alert.
/// </summary>
public class LevelController : MonoBehaviour
{
    public delegate void AlertTarget(Transform obj);
    public static event AlertTarget OnAlertTarget;

    public Transform hostage, hostageVillan;

    void OnEnable()
    {
        EnemyManager.OnAlertHostage += AlertHostage;
        EnemyManager.OnAlertHostageVillan += AlertHostageVillan;
    }

    void OnDisable()
    {
        EnemyManager.OnAlertHostage -= AlertHostage;
        EnemyManager.OnAlertHostageVillan -= AlertHostageVillan;
    }

    void AlertHostage()
    {
        if (OnAlertTarget != null)
            OnAlertTarget.Invoke(hostage);
    }

    void AlertHostageVillan()
    {
        if (OnAlertTarget != null)
            OnAlertTarget.Invoke(hostageVillan);
    }
}

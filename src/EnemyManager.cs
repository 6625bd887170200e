/*
 * Links character events to the rest of the game. While enabled, it subscribes to static events
 * from EnemyAI, the level controller, damage sources and spline events, and it unsubscribes on
 * disable. Movement requests become calls on the sender's splineMove component, and death and
 * hostage notices are raised again as this class's own static events. Hits switch the character to
 * death, stop its shooting and play headshot or body-shot feedback.
 */
using UnityEngine;

public class EnemyManager : MonoBehaviour 
{
    #region Action
    public delegate void HeadShot();
    public static event HeadShot ShowHeadShot;
    
    public delegate void BodyShot();
    public static event BodyShot ShowBodyShot;
    
    public delegate void EnemyDeath();
    public static event EnemyDeath OnEnemyDeath;
    
    public delegate void PublicDeath();
    public static event PublicDeath OnPublicDeath;
    
    public delegate void EnemyDeathByEnemy();
    public static event EnemyDeathByEnemy OnEnemyDeathByEnemy;

    public delegate void AlertHostage();
    public static event AlertHostage OnAlertHostage;
    
    public delegate void AlertHostageVillan();
    public static event AlertHostageVillan OnAlertHostageVillan;

    public delegate void PhoneCall();
    public static event PhoneCall OnPhoneCall;
    #endregion

    #region Monobehaviour
    /// <summary>
    /// Pairing subscription with OnDisable stops the static events from calling a disabled manager;
    /// two enabled managers would each handle every request.
    /// </summary>
    void OnEnable()
    {
        EnemyAI.OnStartMove += OnStartMove;
        EnemyAI.OnPauseMove += OnPauseMove;
        EnemyAI.OnResumeMove += OnResumeMove;
        EnemyAI.OnStopMove += OnStopMove;
        EnemyAI.OnChangeSpeed += OnChangeSpeed;
        EnemyAI.OnEnemyDeath += OnEnemyDeath_;
        EnemyAI.OnPublicDeath += OnPublicDeath_;
        EnemyAI.OnEnemyDeathByEnemy += OnEnemyDeathByEnemy_;
        EnemyAI.OnAlertHostage += EnemyAI_OnAlertHostage;
        EnemyAI.OnAlertHostageVillan += EnemyAI_OnAlertHostageVillan;
        LevelController.OnAlertTarget += OnAlertTarget;
        DamageManager.OnHitted += OnHitted;
        EnemyHealth.OnEnemyHit += OnEnemyHit;
        BreakableWithPerson.OnEnemyHit += OnHitted;
        SplineMoveEvents.OnPhoneCall += SplineMoveEvents_OnPhoneCall;
    }

    void OnDisable()
    {
        EnemyAI.OnStartMove -= OnStartMove;
        EnemyAI.OnPauseMove -= OnPauseMove;
        EnemyAI.OnResumeMove -= OnResumeMove;
        EnemyAI.OnStopMove -= OnStopMove;
        EnemyAI.OnChangeSpeed -= OnChangeSpeed;
        EnemyAI.OnEnemyDeath -= OnEnemyDeath_;
        EnemyAI.OnPublicDeath -= OnPublicDeath_;
        EnemyAI.OnEnemyDeathByEnemy -= OnEnemyDeathByEnemy_;
        EnemyAI.OnAlertHostage -= EnemyAI_OnAlertHostage;
        EnemyAI.OnAlertHostageVillan -= EnemyAI_OnAlertHostageVillan;
        LevelController.OnAlertTarget -= OnAlertTarget;
        DamageManager.OnHitted -= OnHitted;
        EnemyHealth.OnEnemyHit -= OnEnemyHit;
        BreakableWithPerson.OnEnemyHit -= OnHitted;
        SplineMoveEvents.OnPhoneCall -= SplineMoveEvents_OnPhoneCall;
    }
    #endregion
    
    void OnStartMove(MonoBehaviour obj)
    {
        // A disabled mover is enabled before StartMove, so a mover switched off earlier can still
        // be started.
        if (!obj.GetComponent<SWS.splineMove>().enabled)
            obj.GetComponent<SWS.splineMove>().enabled = true;

        obj.GetComponent<SWS.splineMove>().StartMove();
    }

    void OnPauseMove(MonoBehaviour obj)
    {
        // EnemyAI pairs this zero-second pause with a later Resume from Walk or Run.
        obj.GetComponent<SWS.splineMove>().Pause(0);
    }

    void OnResumeMove(MonoBehaviour obj)
    {
        obj.GetComponent<SWS.splineMove>().Resume();
    }

    void OnStopMove(MonoBehaviour obj)
    {
        obj.GetComponent<SWS.splineMove>().Stop();
    }

    void OnChangeSpeed(MonoBehaviour obj, float speed)
    {
        obj.GetComponent<SWS.splineMove>().ChangeSpeed(speed);
    }

    /// <summary>
    /// Raised again from this class, so listeners of EnemyManager.OnEnemyDeath hear deaths without
    /// subscribing to EnemyAI.
    /// </summary>
    void OnEnemyDeath_()
    {
        if (OnEnemyDeath != null)
            OnEnemyDeath.Invoke();
    }

    void OnPublicDeath_()
    {
        if (OnPublicDeath != null)
            OnPublicDeath.Invoke();
    }

    void OnEnemyDeathByEnemy_()
    {
        if (OnEnemyDeathByEnemy != null)
            OnEnemyDeathByEnemy.Invoke();
    }

    void EnemyAI_OnAlertHostage()
    {
        if (OnAlertHostage != null)
            OnAlertHostage.Invoke();
    }

    void EnemyAI_OnAlertHostageVillan()
    {
        if (OnAlertHostageVillan != null)
            OnAlertHostageVillan.Invoke();
    }

    void OnAlertTarget(Transform obj)
    {
        // A dead character ignores the alert, so a body is not switched back to alert and set
        // moving.
        if (obj.GetComponent<EnemyAI>().currentState != EnemyAI.State.death)
        {
            obj.GetComponent<EnemyAI>().ChangeState(EnemyAI.State.alert);
        }
    }

    /// <summary>
    /// DamageManager.OnHitted and BreakableWithPerson.OnEnemyHit both use this handler. The attack
    /// data must be stored before ChangeState, because the death branch reads attackerPos for the
    /// ragdoll impulse during that call.
    /// </summary>
    void OnHitted(Transform obj, bool isHeadShot, bool isBodyShot, Vector3 attackDir, Vector3 attackerPos)
    {
        obj.GetComponent<EnemyAI>().attackDir = attackDir;
        obj.GetComponent<EnemyAI>().attackerPos = attackerPos;
        obj.GetComponent<EnemyAI>().ChangeState(EnemyAI.State.death);
        // Requires a TurnOffComponents on the same object as EnemyAI.
        obj.GetComponent<TurnOffComponents>().TurnOffShooting();

        // A headshot takes priority when both flags are set; with neither flag, no sound, counter
        // change or event follows.
        if (isHeadShot)
        {
            SoundManager.PlayFX(SoundManager.FX.HeadShot);
            SessionManager.noOfHeadshots++;
            if (ShowHeadShot != null)
                ShowHeadShot.Invoke();
        }
        else if (isBodyShot)
        {
            SoundManager.PlayFX(SoundManager.FX.BodyShot);
            if (ShowBodyShot != null)
                ShowBodyShot.Invoke();
        }
    }

    void OnEnemyHit(MonoBehaviour obj, float val)
    {
        // Only logs; the reported health value is not used.
        Debug.Log("OnEnemyHit ()");
    }

    void SplineMoveEvents_OnPhoneCall(MonoBehaviour obj)
    {
        // The caller plays its idle clip but its mover is not stopped here; OnPhoneCall is then
        // raised again from this class.
        obj.GetComponent<EnemyAI>().ChangeState(EnemyAI.State.idle);
        if (OnPhoneCall != null)
            OnPhoneCall.Invoke();
    }
}

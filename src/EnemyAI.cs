/*
 * Drives one character through a state enum. ChangeState saves the old state, stores the new one
 * and plays the matching clip. Movement is not done here; it is requested through static events
 * that a listener maps onto the character's spline mover. Death raises an enemy-kill or bystander
 * event according to the object's name and warns the paired hostage or captor. It then either
 * spawns a ragdoll copy posed like the animated body or plays a death clip and destroys the parent
 * after 5 s. In fire state the character faces its target every frame.
 */
using UnityEngine;

public class EnemyAI : MonoBehaviour
{
    public delegate void EnemyDeath();
    public static event EnemyDeath OnEnemyDeath;

    public delegate void EnemyDeathByEnemy();
    public static event EnemyDeathByEnemy OnEnemyDeathByEnemy;

    public delegate void PublicDeath();
    public static event PublicDeath OnPublicDeath;

    public delegate void StartMove(MonoBehaviour obj);
    public static event StartMove OnStartMove;

    public delegate void PauseMove(MonoBehaviour obj);
    public static event PauseMove OnPauseMove;

    public delegate void ResumeMove(MonoBehaviour obj);
    public static event ResumeMove OnResumeMove;

    public delegate void StopMove(MonoBehaviour obj);
    public static event StopMove OnStopMove;

    public delegate void ChangeSpeed(MonoBehaviour obj, float speed);
    public static event ChangeSpeed OnChangeSpeed;

    public Animation animation_;

    public enum State
    {
        idle,
        walk,
        run,
        alert,
        death, 
        fire,
        hostage,
        hostageVillan
    }

    public State currentState;
    public string idlePrefix;
    public string walkPrefix;
    public string runPrefix;
    public string alertPrefix;
    public string deathPrefix;
    public string firePrefix;
    public string hostagePrefix;
    public string hostageVillanPrefix;

    public float walkSpeed;
    public float runSpeed;

    public bool debugLog;

    public Transform target;
    public GameObject laserObject;
    /// <summary>
    /// Mask selecting layer 13 alone (1 &lt;&lt; 13 = 8192).
    /// </summary>
    LayerMask raymask = 1 << 13;

    public bool isOnVehicle;
    public Animation vehicleAnimationModel;

    public delegate void AlertHostage();
    public static event AlertHostage OnAlertHostage;

    public delegate void AlertHostageVillan();
    public static event AlertHostageVillan OnAlertHostageVillan;

    /// <summary>
    /// Alert and Death branch on this value, and PlayPreviousState returns to it; it starts as
    /// idle, the enum's default.
    /// </summary>
    State previousState;
    public Transform deadReplacement;
    Transform dead;
    [HideInInspector]
    public Vector3 attackDir;
    /// <summary>
    /// Filled by the hit handler before the switch to death; attackerPos aims the explosion impulse
    /// on the ragdoll.
    /// </summary>
    [HideInInspector]
    public Vector3 attackerPos;
    /// <summary>
    /// When true, every ragdoll rigidbody gets an outward blast; when false, only the hips body is
    /// pushed along forward, scaled by direction times thurst.
    /// </summary>
    public bool explosionCheck;
    public float thurst;

    public float direction;

    void Start()
    {
        // Plays whatever state was set in the inspector, without touching previousState.
        ChangeStateAnimation();
    }

    void Update()
    {
        // Fire state turns the character only while a target is assigned.
        if (currentState == State.fire && target)
        {
            transform.LookAt(target);
        }
    }

    /// <summary>
    /// Going back also records the current state as previous, so two calls toggle between the same
    /// pair of states.
    /// </summary>
    void PlayPreviousState()
    {
        ChangeState(previousState);
    }

    void OnChangeState(State st)
    {
        // Order matters: the old state must be saved before it is overwritten, and the animation
        // step reads only the new value.
        previousState = currentState;
        currentState = st;
        ChangeStateAnimation();
    }
    
    public void ChangeState(State st)
    {
        OnChangeState(st);
    }

    void ChangeStateAnimation()
    {
        if (currentState == State.idle)
        {
            Idle();
        }
        else if (currentState == State.walk)
        {
            // These movement events are raised without null checks, so walk and run require a
            // subscriber in the scene. The mover is started and paused here; Walk or Run then sets
            // the speed and resumes it.
            OnStartMove.Invoke(this);
            OnPauseMove.Invoke(this);
            Walk();
        }
        else if (currentState == State.run)
        {
            OnStartMove.Invoke(this);
            OnPauseMove.Invoke(this);
            Run();
        }
        else if (currentState == State.alert)
        {
            Alert();
        }
        else if (currentState == State.death)
        {
            Death();
        }
        else if (currentState == State.fire)
        {
            Fire();
        }
        else if (currentState == State.hostage)
        {
            Hostage();
        }
        else if (currentState == State.hostageVillan)
        {
            HostageVillan();
        }
    }

    void Idle()
    {
        DebugLog("Idle ()");
        animation_.Play(idlePrefix);
    }

    void Walk()
    {
        DebugLog("Walk ()");
        OnChangeSpeed.Invoke(this, walkSpeed);
        OnResumeMove.Invoke(this);
        animation_.Play(walkPrefix);
    }

    void Run()
    {
        DebugLog("Run ()");
        OnChangeSpeed.Invoke(this, runSpeed);
        OnResumeMove.Invoke(this);
        animation_.Play(runPrefix);
    }

    void Alert()
    {
        // The mover is started only if the character was not already walking or running, then
        // paused. A former captor plays the alert clip in place; any other character runs, which
        // resumes movement at run speed.
        if(previousState != State.walk && previousState != State.run)
        {
            OnStartMove.Invoke(this);
        }

        OnPauseMove.Invoke(this);

        if (previousState == State.hostageVillan)
        {
            animation_.Play(alertPrefix);
        }
        else
        {
            Run();
        }
    }

    void Death()
    {
        DebugLog("Death ()");
        OnStopMove.Invoke(this);
        // The object's name decides the kill type: a name containing SoldierBadNPC counts as an
        // enemy death, and every other name as a bystander death.
        if (name.Contains("SoldierBadNPC"))
        {
            if (OnEnemyDeath != null)
                OnEnemyDeath.Invoke();
        }
        else
        {
            if (OnPublicDeath != null)
                OnPublicDeath.Invoke();
        }

        // A dying hostage alerts captors and a dying captor alerts hostages, through separate
        // static events.
        if(previousState == State.hostage)
        {
            if (OnAlertHostageVillan != null)
                OnAlertHostageVillan.Invoke();
        }
        else if(previousState == State.hostageVillan)
        {
            if (OnAlertHostage != null)
                OnAlertHostage.Invoke();
        }

        if (deadReplacement)
        {
            // Instantiate a dead body and place it right where the enemy is.
            // Copy the position and rotation from the original to get the transform right.
            dead = Instantiate(deadReplacement, transform.position, transform.rotation);

            // Copy the animated ragdoll's transforms to the clone
            CopyTransformsRecurse(transform, dead);

            Collider[] deadCols = dead.GetComponentsInChildren<Collider>();

            for (int i = 0; i < deadCols.Length; i++)
            {
                Physics.IgnoreCollision(deadCols[i], FindObjectOfType<FPSRigidBodyWalker>().capsule, true);
            }

            // Activate the dead body.
            dead.gameObject.SetActive(true);

            Rigidbody[] deadRgs = dead.GetComponentsInChildren<Rigidbody>();

            for (int i = 0; i < deadRgs.Length; i++)
            {
                if (explosionCheck)
                {
                    // The impulse points from a spot 2.5 units below the attacker toward this
                    // character, with random strength 4.5 to 7.5. With the attacker at the origin
                    // and the enemy at (0,0,5), the direction is (0,0.447,0.894), forward and
                    // upward.
                    deadRgs[i].AddForce((transform.position - (attackerPos + new Vector3(0, -2.5f, 0))).normalized * Random.Range(4.5f, 7.5f), ForceMode.Impulse);
                }
                else if(deadRgs[i].transform.name == "mixamorig:Hips")
                {
                    // Uses the default Force mode, so the push is spread over a physics step
                    // rather than applied as an instant impulse.
                    deadRgs[i].AddForce(direction * transform.forward * thurst);
                }
            }

            Destroy(dead.gameObject, 5);
            // The parent is destroyed at once, since the ragdoll now stands in for the body.
            Destroy(transform.parent.gameObject);
        }
        else
        {
            if(isOnVehicle)
            {
                // Detaches this object's parent from the vehicle object, plays the vehicle model's
                // animation and destroys the vehicle object after 5 s.
                GameObject toBeDestroyed = transform.parent.parent.gameObject;
                transform.parent.parent = null;
                vehicleAnimationModel.Play();
                Destroy(toBeDestroyed, 5);
            }
            else
            {
                Destroy(transform.parent.gameObject, 5);
            }
            
            animation_.Play(deathPrefix);
        }
        
        if (laserObject)
        {
            laserObject.SetActive(false);
        }
    }

    

    /// <summary>
    /// Walks the copy's hierarchy and, for each child, finds a direct child of the source with the
    /// same name. Unmatched children keep their prefab pose, and when names repeat, only the first
    /// source match is used.
    /// </summary>
    static void CopyTransformsRecurse(Transform src, Transform dst)
    {
        dst.position = src.position;
        dst.rotation = src.rotation;

        foreach (Transform child in dst)
        {
            // Match the transform with the same name
            var curSrc = src.Find(child.name);
            if (curSrc)
                CopyTransformsRecurse(curSrc, child);
        }
    }

    /// <summary>
    /// isDied guards only DeathByEnemy, so repeat calls return early; the state-driven Death
    /// neither checks nor sets it.
    /// </summary>
    bool isDied = false;
    public void DeathByEnemy()
    {
        if (isDied)
            return;

        isDied = true;

        DebugLog("DeathByEnemy ()");
        // Unlike Death, this path spawns no ragdoll and raises only the enemy-by-enemy event
        // before playing the death clip.
        OnStopMove.Invoke(this);

        if (OnEnemyDeathByEnemy != null)
            OnEnemyDeathByEnemy.Invoke();

        animation_.Play(deathPrefix);
        Destroy(transform.parent.gameObject, 5);
    }

    void Fire()
    {
        DebugLog("Fire ()");
        animation_.Play(firePrefix);
        // The laser reset is scheduled by method name 5 s later, and leaving fire state before
        // then does not cancel it.
        Invoke("ActivateLaser", 5);
    }

    void ActivateLaser()
    {
        if (laserObject)
        {
            laserObject.GetComponent<LaserScopeCSharp>().ResetTarget();
        }
    }

    void Hostage()
    {
        DebugLog("Hostage ()");
        animation_.Play(hostagePrefix);
    }

    void HostageVillan()
    {
        DebugLog("HostageVillan ()");
        animation_.Play(hostageVillanPrefix);
    }

    /// <summary>
    /// Reports a clip only for movement states; alert maps to the run clip, and every other state
    /// returns a single space.
    /// </summary>
    public string GetCurrentAnimationName()
    {
        if (currentState == State.idle)
        {
            return idlePrefix;
        }
        else if (currentState == State.walk)
        {
            return walkPrefix;
        }
        else if (currentState == State.run ||
            currentState == State.alert)
        {
            return runPrefix;
        }

        return " ";
    }

    void DebugLog(string str)
    {
        if (debugLog)
            Debug.Log(str);
    }
}

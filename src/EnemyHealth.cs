/*
 * Damage subtracts from health and broadcasts the remaining value; nothing here clamps health or
 * reacts at zero.
 */
using UnityEngine;

public class EnemyHealth : MonoBehaviour 
{
    public delegate void EnemyHit(MonoBehaviour obj, float val);
    public static event EnemyHit OnEnemyHit;

    public float health;
	    
    public void Damage(float amount)
    {
        health -= amount;
        if (OnEnemyHit != null)
            OnEnemyHit.Invoke(this, health);
    }
}

using UnityEngine;

/// <summary>
/// Sits on an enemy's hit collider; the player's weapon calls Hit.
/// </summary>
public class DamageManager : MonoBehaviour
{
    public delegate void Hitted(Transform obj, bool isHeadShot, bool isBodyShot, Vector3 attackDir, Vector3 attackerPos);
    public static event Hitted OnHitted;

    /// <summary>
    /// The object with the enemy's EnemyAI and TurnOffComponents.
    /// </summary>
    public Transform enemy;
    public bool isHead, isBody;

    public void Hit(Vector3 attackDir, Vector3 attackerPos)
    {
        if (OnHitted != null)
            OnHitted.Invoke(enemy, isHead, isBody, attackDir, attackerPos);
    }
}

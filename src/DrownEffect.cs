/*
 * Marks the level failed, with a river message, the first time a Player-tagged collider enters
 * this trigger.
 */
using UnityEngine;

public class DrownEffect : MonoBehaviour
{
    bool once;

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && !once)
        {
            once = true;
            SessionManager.gameOverReason = "You were supposed to Complete the task without getting into the river";
            SessionManager.isLevelFailed = true;
        }
    }
}

/*
 * Deactivates its own object the first time a Player-tagged collider enters this trigger.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour 
{
	public bool once;

	private void OnTriggerEnter(Collider other)
	{
        if(other.CompareTag("Player") && !once)
        {
            once = true;
            gameObject.SetActive(false);
        }
	}
}

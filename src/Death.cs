/*
 * Plays death1 to death4 at random (the int upper bound is exclusive), then destroys itself after
 * 5 s.
 */
using UnityEngine;

public class Death : MonoBehaviour
{
	void Start ()
	{
		int id = Random.Range (1, 5);

		GetComponent<Animation> ().Play ("death" + id);
		Destroy (gameObject, 5);
	}
}

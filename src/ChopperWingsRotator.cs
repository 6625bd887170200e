using UnityEngine;

public class ChopperWingsRotator : MonoBehaviour 
{
    /// <summary>
    /// speed ramps by one per frame up to maxSpeed, so spin-up time depends on frame rate.
    /// </summary>
    public float speed, maxSpeed;

	// Use this for initialization
	void Start () 
	{
        speed = 0;
	}
	
	// Update is called once per frame
	void Update () 
	{
        if(speed < maxSpeed)
            speed++;

        transform.Rotate(Vector3.up * Time.deltaTime * speed);
	}
}

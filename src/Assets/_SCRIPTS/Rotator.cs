/*
 * Spins the object each frame by per-axis speeds in degrees per second.
 */
using UnityEngine;

public class Rotator : MonoBehaviour 
{
	public float speedX, speedY, speedZ;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		transform.Rotate(speedX*Time.deltaTime,speedY*Time.deltaTime,speedZ*Time.deltaTime);
	}

	public void Randomize()
	{
		speedX = Random.Range(-30f,30f);
		speedY = Random.Range(-30f,30f);
		speedZ = Random.Range(-30f,30f);

		// The integer Random.Range excludes its maximum, so R is 1, 2 or 3. One axis is forced to
		// a fast 20..30 speed.
		int R = Random.Range(1,4);
		switch (R)
		{
		case 1: speedX = Random.Range(20f,30f); break;
		case 2: speedY = Random.Range(20f,30f); break;
		case 3: speedZ = Random.Range(20f,30f); break;
		}
	}
}

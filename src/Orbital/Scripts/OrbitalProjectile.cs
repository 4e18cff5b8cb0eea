/*
 * Holds the number it was fired with and destroys itself once maxLifeTime seconds, 4 by default,
 * have passed since Awake.
 */
using UnityEngine;

public class OrbitalProjectile : MonoBehaviour
{

	public int value;
	public float maxLifeTime = 4f;
	float startTime = 0.0F;

	public void Awake () {
		startTime = Time.time;
	}
	
	// Update is called once per frame
	public void Update () {
		
		if (Time.time-startTime >= maxLifeTime) Destroy(gameObject);

	}
}

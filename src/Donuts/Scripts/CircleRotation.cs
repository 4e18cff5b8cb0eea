/*
 * Adds 20 degrees to its object's z rotation every frame, so the spin speed follows the frame
 * rate.
 */
using UnityEngine;

public class CircleRotation : MonoBehaviour {


	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        Quaternion rotation = gameObject.transform.rotation;
        rotation.eulerAngles = new Vector3(rotation.eulerAngles.x, rotation.eulerAngles.y, rotation.eulerAngles.z + 20);
        gameObject.transform.rotation = rotation;
    }
}

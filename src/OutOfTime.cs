using UnityEngine;
using DG.Tweening;

public class OutOfTime : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	/// <summary>
	/// Only logs. It ends no round and changes no state.
	/// </summary>
	public void die () {
		Debug.Log ("nextRound");

	}

	
	// Update is called once per frame
	void Update () {
		
	}
}

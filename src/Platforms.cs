/*
 * Platform moves back and forth between minX and maxX when isMoving, chaining a new linear DOMove
 * from each completion. It parents a landing player so the player rides along, and pauses its
 * tweens while a LoadingScreen exists.
 */
using UnityEngine;
using DG.Tweening;
using EduUtils.Interface;
using EduUtils.Common;
using EduUtils.GameUtil;

public class Platform : MonoBehaviour {
	public bool isFinal;
	public bool isMoving;
	public float minX;
	public float maxX;
	public float speed;

	private bool shouldLookForLoader = true;
	private int state = 0;
	private bool foundLoader = false;

	public void Start () {
		if(isMoving) {
			transform.position = new Vector3(minX,transform.position.y);
			animate();
		}
	}

	void animate() {
		Vector3 moveTo;
		// state 0 sends the next leg to maxX; each call flips it.
		if(state == 0) {
			moveTo = new Vector3(maxX,transform.position.y);
			state = 1;
		}
		else {
			moveTo = new Vector3(minX,transform.position.y);
			state = 0;
		}
		transform.DOMove(moveTo,speed).SetEase(Ease.Linear).OnComplete(animate);
	}

	public virtual void addPlayer(JumperPlayer player) {
		player.transform.parent = transform;
	}

	public void Update() {
		// Looks for a loader every frame until one first appears, then only waits for its removal;
		// after that, no later loader is watched for.
		if (shouldLookForLoader){
			var isLoadingScreen = FindObjectOfType<LoadingScreen>();
			if (isLoadingScreen != null) {
				shouldLookForLoader = false;
				foundLoader = true;
				DOTween.Pause(this.transform);
				return;
			}
		} else {
			if (foundLoader){
				// check if loader is still present
				var isLoadingScreen = FindObjectOfType<LoadingScreen>();
				if (isLoadingScreen == null) {
					foundLoader = false;
					DOTween.Play(transform);	
				}
			}
		}
	}
}

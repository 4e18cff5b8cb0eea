/*
 * Moves its object on a flat plane while an arrow key is held or its on-screen arrow is pressed.
 * Each on-screen arrow's DOWN event sets a flag and its UP event clears it, and Update reads keys
 * and flags together every frame.
 */
using UnityEngine;
using EduUtils.Events;


public class TopDownSideScrollRunnerCharacter : MonoBehaviour {
	public float speed = 10.0f;
	public const float MIN_X = -8.62f;
	public const float MAX_X = 8.62f;
	public const float MIN_Y = 4.44f;
	public const float MAX_Y = -4.44f;
	
	public GameObject upArrow;
	public GameObject downArrow;
	public GameObject rightArrow;
	public GameObject leftArrow;

	public bool goUp;
	public bool goDown;
	public bool goLeft;
	public bool goRight;

	void Start () {
		upArrow.GetOrAddComponent<MouseEventSystem>().MouseEvent += upMouseEvent;
		downArrow.GetOrAddComponent<MouseEventSystem>().MouseEvent += downMouseEvent;
		rightArrow.GetOrAddComponent<MouseEventSystem>().MouseEvent += rightMouseEvent;
		leftArrow.GetOrAddComponent<MouseEventSystem>().MouseEvent += leftMouseEvent;
	}

	/// <summary>
	/// Event types other than DOWN and UP leave the flag as it is.
	/// </summary>
	private void leftMouseEvent(GameObject target, EduUtils.Events.MouseEventType type){
		if(type == EduUtils.Events.MouseEventType.DOWN){
			goLeft = true;
		}

		if(type == EduUtils.Events.MouseEventType.UP){
			goLeft = false;
		}
	}

	private void rightMouseEvent(GameObject target, EduUtils.Events.MouseEventType type){
		if(type == EduUtils.Events.MouseEventType.DOWN){
			goRight = true;
		}
		
		if(type == EduUtils.Events.MouseEventType.UP){
			goRight = false;
		}
	}

	private void upMouseEvent(GameObject target, EduUtils.Events.MouseEventType type){
		if(type == EduUtils.Events.MouseEventType.DOWN){
			goUp = true;
		}
		
		if(type == EduUtils.Events.MouseEventType.UP){
			goUp = false;
		}
	}

	private void downMouseEvent(GameObject target, EduUtils.Events.MouseEventType type){
		if(type == EduUtils.Events.MouseEventType.DOWN){
			goDown = true;
		}
		
		if(type == EduUtils.Events.MouseEventType.UP){
			goDown = false;
		}
	}

	// Update is called once per frame
	void Update () {
		// MIN_Y serves as the upper limit here and MAX_Y as the lower one. Because the check runs
		// before the step, the object can end up to one frame's step past a limit.
		if(Input.GetKey(KeyCode.UpArrow) || goUp){
			if(transform.position.y <= MIN_Y){
				transform.position+=Vector3.up*speed*Time.deltaTime;
			}
		}
		if(Input.GetKey(KeyCode.DownArrow) || goDown){
			if(transform.position.y >= MAX_Y){
				transform.position+=Vector3.down*speed*Time.deltaTime;
			}
		}
		
		// Each direction is tested on its own, so holding left and right together moves the object
		// both ways in the same frame.
		if(Input.GetKey(KeyCode.LeftArrow) || goLeft){
			if(transform.position.x >= MIN_X){
				transform.position+=Vector3.left*speed*Time.deltaTime;	
			}
		}
		
		if(Input.GetKey(KeyCode.RightArrow) || goRight){
			if(transform.position.x <= MAX_X){
				transform.position+=Vector3.right*speed*Time.deltaTime;
			}
		}
	}
}

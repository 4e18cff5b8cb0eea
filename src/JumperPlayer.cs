/*
 * Drives the player of a jumping game. Each frame it maps the player's height onto a progress bar
 * and turns a space press or click into a jump, unless the click hit a GameCloseButton, in which
 * case it steps the playlist back and starts navigation. It then tracks falling through the
 * falling, scared and dead flags. Landing on a Platform resets the fall state and parents the
 * player to it. A final platform ends the game as a win, while dropping below y -12 after the fall
 * animation ends it as a loss.
 */
using System;
using EduUtils.GameUtil;
using EduUtils.Interface;
using UnityEngine;
using EduUtils.Sound;
using EduUtils.Common;
using EduUtils.Interface.Events;
using InterfacePlayList = EduUtils.Interface.InterfacePlayList;

public class JumperPlayer : MainGameScript {

	public float jumpForce;
	public float fallingAnimThreshold = 0.5f;
	public Animator animator;
	public bool falling = false;
	public bool jumping = false;
	public bool scared = false;
	public bool dead = false;

	public AudioClip bg;
	public AudioClip jumpFX;
	public AudioClip tadaFX;
	public Transform bar;

	[NonSerialized]Rigidbody2D body;

	private float fallStarted = 0;
	private SoundManager sManager = null;
	private SoundClip jumpFXClip = null;
	private SoundClip tadaFXClip = null;
	private SoundClip bgClip = null;
	private float progressBarInitialY;

	void Awake () {
		SoundManager.reset();
		sManager = SoundManager.getInstance();
		bgClip =  sManager.addSound(bg,"BACKGROUND");
		tadaFXClip =  sManager.addSound(tadaFX,"SFX");
		jumpFXClip =  sManager.addSound(jumpFX,"SFX");
		sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
		sManager.Play(bgClip).loop = true;

		progressBarInitialY = bar.localPosition.y;
		body = GetComponent<Rigidbody2D>();
		animator.Play("idle",0);

	}

	private bool checkHit(RaycastHit2D hit){
		return hit.collider != null;
	}
	
	// Update is called once per frame
	void Update () {
		// Normalizes height to a fraction between y 0.364 and y 85; e.g. y 42.682 gives (42.682 -
		// 0.364) / 84.636 = 0.5.
		float y = (transform.gameObject.transform.position.y - 0.364f) / (85 - 0.364f);
		// Moves the bar linearly from its initial y at fraction 0 to y 0 at fraction 1; with an
		// initial y of -4 and fraction 0.5, the bar sits at -4 + 4 * 0.5 = -2.
		float finalY = progressBarInitialY + (-1f * progressBarInitialY) * y; 
		bar.localPosition = new Vector3(bar.localPosition.x,finalY,0);
		if (Input.GetKeyDown(KeyCode.Space) || Input.GetMouseButtonDown(0)) {
			bool shouldJump = false;
			// Casts a 2D ray from the pointer; a hit on a GameCloseButton means the press belongs
			// to the UI, so no jump happens.
			Vector3 pos = EDUCam.Instance.mousePosition;
			Ray ray = Camera.main.ScreenPointToRay (pos);
			RaycastHit2D hit = Physics2D.Raycast (ray.origin, ray.direction);
			if (checkHit (hit)) {
				if (hit.collider.gameObject.GetComponent<EduUtils.Interface.GameCloseButton> () != null) {
					shouldJump = true;
				}
			}
			if (!shouldJump) {
				Jump ();
			} else {
				// jumpTo PREV lesson
				int lessonNumber = int.Parse(Application.loadedLevelName.Substring(8,1));
				Debug.Log("Telling capitol to jump to lesson:" + (lessonNumber + 1));
				// Steps the playlist index back and keeps going past every action of type NONE
				// before dispatching the navigation start event.
				InterfacePlayList.ActionList.currentChapter.currentIndex--;
				while(InterfacePlayList.ActionList.currentChapter.CurrentAction.type == InterfacePlayList.ActionType.NONE) {
					InterfacePlayList.ActionList.currentChapter.currentIndex--;
				}
				NavigationEventSystem.getInstance().dispatchNavivigationStartEvent(new NavigationEventParams(NavigationEventParams.EventType.START, NavigationEventParams.NavigationTargetType.CAPITOL, ""));
			}
		}
		// The tiny negative threshold keeps resting from counting as a fall, and the falling flag
		// makes this fire once per fall, recording when it began.
		if (body.velocity.y < -0.0001 && !falling) {
			jumping = false;
			falling = true;
			fallStarted = Time.time;
		}
		if (falling) {
			// The fall animation starts only once the fall has lasted longer than
			// fallingAnimThreshold seconds, 0.5 by default.
			if (Time.time - fallStarted > fallingAnimThreshold && !scared) {
				scared = true;
				animator.Play("fall",0);
			}

			// Making the body kinematic stops physics, and dead keeps die(0) from running again on
			// later frames.
			if (scared && !dead && transform.position.y < -12) {
				body.isKinematic = true;
				dead = true;
				Debug.Log("End game bad!");
				die(0);
			}
		}

		// Keeps any loading screen centred on the camera every frame.
		var isLoadingScreen = FindObjectOfType<EduUtils.Interface.LoadingScreen>();
		if (isLoadingScreen != null) {
			isLoadingScreen.transform.position = EDUCam.Instance.transform.position;
		}
	}

	public void OnCollisionEnter2D(Collision2D col){
		// Only contact while falling counts as a landing, so touching a platform while rising
		// changes nothing here.
		if (falling) {
			falling = false;
			scared = false;
			animator.Play("land",0);
			Platform platform = col.gameObject.GetComponent<Platform>();
			platform.addPlayer(this);
            if (platform.isFinal)
            {
                sManager.Play(tadaFXClip);
                // Setting the bar to y 0 shows it as full, the same end point the height mapping
                // reaches at the top.
                bar.position = new Vector3(bar.position.x, 0, 0);
                body.isKinematic = true;
                dead = true;
                Debug.Log("End game good!");
                die(1);
            }
		}
	}

	private void Jump(){
		animator.Play("jump",0);
		jumping = true;
		sManager.Play(jumpFXClip);
	}

	private void addJumpForce() {
		transform.parent = null;
		body.AddForce(new Vector2(0,jumpForce));
	}

	public void logAnim(string anim) {
	}

	public void doneLand(){
		animator.Play("idle",0);
	}
}

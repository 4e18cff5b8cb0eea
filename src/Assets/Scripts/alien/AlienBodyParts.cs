/*
 * Runs a listening game in which six bodies each show a random even frame of their ObjectSequence,
 * a voice clip names one target frame, and the player may click a body once a wait set for that
 * clip has passed. Start registers the sounds and click handlers, then doGame begins a round. A
 * correct click moves that body one frame up, and reloadGame later shrinks all bodies and starts a
 * new round. A wrong click costs a life and blocks that body for the round. After six correct
 * rounds every body is put on an odd frame behind a white flash, and the game ends with die(1).
 */
using UnityEngine;
using DG.Tweening;
using EduUtils.Events;
using EduUtils.Visual;
using EduUtils.Interface;
using EduUtils.GameUtil;
using System.Collections.Generic;
using EduUtils.Sound;



public class AlienBodyParts : MainGameScript {
	public Transform[] bodies = new Transform[6];
	public AudioClip[] hangok = new AudioClip[6];
	/// <summary>
	/// Draws the target; doGame doubles the draw into curFr so it lines up with the even frames.
	/// </summary>
	Randomizer helyesRand = new Randomizer(0,5);

	//hud
	public GameObject effectP;
	public SpriteRenderer whiteBg;
	public AudioClip bg;
	public AudioClip goodFX;
	public AudioClip badFX;
	public GameObject reloadSound;

	public LifeHUD lifeHUD;

	/// <summary>
	/// Bodies clicked wrongly in the current round; targetClick ignores clicks on them.
	/// </summary>
	private List<Transform> clickedWr;
	bool canClick;
	/// <summary>
	/// Even frame index the player must find; curFr/2 picks the matching voice clip from minden.
	/// </summary>
	int curFr;
	List<Transform> frames;
	int counter;
	GameObject curObj;

	//eduutil sound
	SoundManager sManager;
	SoundClip goodFXClip;
	SoundClip badFXClip;
	SoundClip bgClip;
	/// <summary>
	/// Voice clips kept in the same order as hangok, so index curFr/2 is the clip for the current
	/// target.
	/// </summary>
	SoundClip[] minden = new SoundClip[6];
	AudibleSound curSound;


	void Start(){
		foreach(Transform body in bodies){
			body.gameObject.AddComponent<MouseEventSystem>().MouseEvent += targetClick;
		}

		SoundManager.reset();
		sManager = SoundManager.getInstance();
		bgClip = sManager.addSound(bg,"BACKGROUND");

		goodFXClip = sManager.addSound(goodFX,"SFX");
		badFXClip = sManager.addSound(badFX,"SFX");
		sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
		AudibleSound backgroundMusic = sManager.Play(bgClip);
		backgroundMusic.loop = true;

		for (int i = 0; i < hangok.Length; i++){
			minden[i] = sManager.addSound(hangok[i],"VOICE");
		}
		reloadSound.gameObject.AddComponent<MouseEventSystem>().MouseEvent += ujraHang;
		doGame();
	}
	
	private void ujraHang(GameObject target, EduUtils.Events.MouseEventType type){
		// Replays are only allowed once the clip's wait has passed and until a correct answer
		// turns input off.
		if(!canClick){
			return;
		}
		
		if(type == EduUtils.Events.MouseEventType.DOWN){
			if(curSound != null){
				curSound.Stop();
			}
			curSound = sManager.Play(minden[curFr/2]);
		}
	}

	private void doGame(){

		foreach(Transform body in bodies){
			body.transform.DOScale(new Vector3(1f, 1f, 1f), 0.6f);
		}

		Randomizer nr = new Randomizer(0,5);
		foreach(Transform body in bodies){
			body.GetComponent<ObjectSequence>().CurrentChildIndex = (uint)(nr.getRandom()*2);
		}

		clickedWr = new List<Transform>();
		
		curFr = helyesRand.getRandom()*2;

		Debug.Log(curFr);

		hangLejatszas();
	}

	private void hangLejatszas(){
		sManager.Play(minden[curFr/2]);
		// Input opens only after a fixed wait for each clip. For example, a draw of 2 gives curFr
		// 4, plays minden[2] and calls klikk after 13 seconds.
		if(curFr/2 == 0){
			Invoke("klikk", 8);
		}else if(curFr/2 == 1){
			Invoke("klikk",9);
		}else if(curFr/2 == 2){
			Invoke("klikk",13);
		}else if(curFr/2 == 3){
			Invoke("klikk",10);
		}else if(curFr/2 == 4){
			Invoke("klikk",10);
		}else if(curFr/2 == 5){
			Invoke("klikk",11);
		}
	}

	private void klikk(){
		canClick = true;
	}


	private void targetClick(GameObject target, EduUtils.Events.MouseEventType type){
		if(type == EduUtils.Events.MouseEventType.DOWN){

			if(clickedWr.Contains(target.transform)){
				return;
			}

			if(!canClick){
				return;
			}
			uint idx = target.GetComponent<ObjectSequence>().CurrentChildIndex;
			// The answer is correct only when the body's current frame equals the target frame.
			if(idx == curFr){
				canClick = false;
				Instantiate(effectP, new Vector3(target.GetComponent<Transform>().position.x,target.GetComponent<Transform>().position.y+6), new Quaternion());

				doGoodClick(target);
				sManager.Play(goodFXClip);
				if(curSound != null){
					curSound.Stop();
				}

			}else{
				doBadClick(target);
				sManager.Play(badFXClip);
				if(curSound != null){
					curSound.Stop();
				}
			}
		}
	}

	private void doGoodClick(GameObject target){
		Debug.Log("good");
		curObj = target;
		Invoke("changeClotes", 1f);

		// Unblocks the wrongly clicked bodies before reloadGame starts the next round 5 seconds
		// later.
		clickedWr = new List<Transform>();
		Invoke("reloadGame",5f);
	}

	private void changeClotes(){
		curObj.GetComponent<ObjectSequence>().CurrentChildIndex = curObj.GetComponent<ObjectSequence>().CurrentChildIndex + 1;
	}


	private void reloadGame(){

		counter++;
		// The sixth correct round ends the game: the white sprite fades in, addClotes swaps the
		// frames at full white, and the sprite fades out again after 0.4 s.
		if(counter == 6){
			Debug.Log("End game!!");
			whiteBg.gameObject.SetActive(true);
			whiteBg.DOFade(1, 0.35f).OnComplete(addClotes);
			whiteBg.DOFade(0f, 0.35f).SetDelay(0.4f);

			return;
		}

	
		canClick = false;
		foreach(Transform body in bodies){
			body.transform.DOScale(new Vector3(0f, 0f, 0f), 0.6f);
		}

		// doGame runs after the 0.6 s shrink, so the new frames are set while the bodies are
		// scaled to zero.
		Invoke("doGame",0.6f);
	}

	private void addClotes(){

		foreach(Transform body in bodies){
			// Odd frames are kept and even frames move one up, so every body ends on an odd frame.
			if(body.GetComponent<ObjectSequence>().CurrentChildIndex % 2 == 1){
				body.GetComponent<ObjectSequence>().CurrentChildIndex= body.GetComponent<ObjectSequence>().CurrentChildIndex;

			}else{
				body.GetComponent<ObjectSequence>().CurrentChildIndex= body.GetComponent<ObjectSequence>().CurrentChildIndex +1;
			}
		}

		Invoke("theEnd",1.5f);
	}

	private void theEnd(){
		die(1);
	}


	private void doBadClick(GameObject target){
		// A wrong click that uses up the last life ends the game at once; otherwise the body is
		// blocked for the rest of the round.
		if(lifeHUD.decreaseLifes() == 0){
			Debug.Log("end game bad!");
			die(0);
		}else{
			Debug.Log("bad click");
			clickedWr.Add(target.transform);
		}
	}

	void Update(){
	}
}

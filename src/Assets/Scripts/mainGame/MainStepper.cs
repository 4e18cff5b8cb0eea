/*
 * Runs a side-scrolling dodge level. Awake places FEET_TO_GET foot obstacles at random spots at
 * least 5 units apart. It then slides their holder left at a linear pace until the farthest foot
 * is 20 units past the origin, with the duration taken from timeCalc. When the slide finishes,
 * endGameGood freezes the scene and calls die(1). A trigger contact between the hero and a
 * non-circle collider instead freezes the scene, swaps the hero for a dead-character prefab and
 * calls die(0) two seconds later.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using EduUtils.Events;
using EduUtils.Visual;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;

public class MainStepper : MainGameScript {

	public int FEET_TO_GET = 15;
	public GameObject footOutlinePrefab;
	public GameObject footHolder;
	public TopDownSideScrollRunnerCharacter hero;
	public BackgroundRepeater background;
	public GameObject deadCharPrefab;

	public List<GameObject> feet = new List<GameObject>();

	public AudioClip bg;
	public AudioClip badFX;

	public TimeCalculator timeCalc = new TimeCalculator(19.14f, 8);

	SoundManager sManager;
	SoundClip bgClip;
	SoundClip badFXClip;

	void Awake(){
		

		SoundManager.reset();
		sManager = SoundManager.getInstance();
		bgClip = sManager.addSound(bg,"BACKGROUND");
		badFXClip = sManager.addSound(badFX,"SFX");

		sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
		AudibleSound backgroundMusic = sManager.Play(bgClip);
		backgroundMusic.loop = true;

		Randomizer heightRandom = new Randomizer(1, 9, true);
		Randomizer widthRandom = new Randomizer(14, 300, true);
		float farthestX = 0f;
		for(int i = 0; i < FEET_TO_GET; i++){
			bool findNext = false;
			Vector3 position = Vector3.zero;
			// Draws again until the spot is at least 5 units from every foot placed so far.
			while(!findNext){
				findNext = true;
				// y is 4 minus (draw - 1), so a height draw of 1 gives y 4 and a draw of 3 gives y
				// 2.
				position = new Vector3(widthRandom.getRandom(), 4-(heightRandom.getRandom()-1), 0);
				foreach(GameObject go in feet){
					if(Vector3.Distance(position, go.transform.position) < 5){
						findNext = false;
					}
				}
			}
			GameObject foot = Instantiate(footOutlinePrefab);
			foot.transform.position = position;
			foot.transform.parent = footHolder.transform;
			feet.Add(foot);
			foot.name = "foot" +i.ToString();
			
			if(position.x > farthestX){
				farthestX = position.x;
			}
		}

		// For example, a farthest foot at x 280 gives the holder a target x of -300, and the tween
		// duration is computed for a distance of 300.
		farthestX += 20f;
		farthestX *= -1f;

		footHolder.transform.DOMove( new Vector3(farthestX, 0, 0), timeCalc.calcTime(Mathf.Abs(farthestX))).SetEase(Ease.Linear).OnComplete(endGameGood);
	
		// The trigger handler is attached to the hero, so contacts with foot colliders arrive as
		// the other collider.
		hero.gameObject.AddComponent<ColliderEventSystem>().TriggerEntered += heroHitFoot;
	}

	private void endGameGood(){
		footHolder.transform.DOPause();
		background.enabled = false;
		hero.enabled = false;
		hero.gameObject.GetComponent<Animator>().enabled = false;

		Debug.Log("End game good");
		die(1);
	}

	private void heroHitFoot(ColliderEventSystem eventTarget, Collider2D other){
		if(other is CircleCollider2D){
			return; //hit the eye instead of the body, should not die :)		
		}

		footHolder.transform.DOPause();
		background.enabled = false;
		hero.enabled = false;
		hero.gameObject.GetComponent<Animator>().enabled = false;
		Debug.Log("Should die now, disable foot:" + eventTarget.gameObject.name);
		// Hides the collider that was hit and the hero itself before the dead-character prefab is
		// placed where the hero stood.
		other.gameObject.SetActive(false);
		hero.gameObject.SetActive(false);

		sManager.Play(badFXClip);
		GameObject deadChar = Instantiate(deadCharPrefab);
		deadChar.transform.position = hero.gameObject.transform.position;
		Invoke("dead",2);
	}

	private void dead(){
		die(0);
	}

	void Update() {


	}
}

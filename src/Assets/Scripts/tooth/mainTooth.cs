/*
 * Runs a three-round sorting game. Twenty food objects get random frames: frames below 13 count as
 * good and frames above 12 as bad. The player clicks a food and then the good or bad zone, and
 * each round demands a random number of correct placements per zone, shown by the joFogNr and
 * rosszFogNr sequences. checkFood selects a food and checkPlace judges the drop and turns input
 * off. popUp0 or popUp1 then moves the food into the next slot and turns input back on. reloadGame
 * resets the round or calls die(1) after the third round, and a wrong zone costs a life and can
 * end the game with die(0).
 */
using UnityEngine;
using DG.Tweening;
using EduUtils.Events;
using EduUtils.Visual;
using EduUtils.Interface;
using EduUtils.GameUtil;
using System.Collections.Generic;
using EduUtils.Common;

using EduUtils.Sound;


public class MainTooth : MainGameScript {

	//tooth
	public GameObject joFogNr;
	public GameObject rosszFogNr;


	public GameObject[] allFoods = new GameObject[20];
	public GameObject joZone;
	public GameObject rosszZone;

	public GameObject joEffect;
	public GameObject rosszEffect;

	public AudioClip bg;
	public AudioClip goodFX;
	public AudioClip badFX;
	public AudioClip clickFX;

	public LifeHUD lifeHUD;

	SoundManager sManager;
	SoundClip goodFXClip;
	SoundClip badFXClip;
	SoundClip clickFXClip;
	SoundClip bgClip;

	//jo es rossz fogak
	int goodNr;					//random jo fog
	int badNr;					//random rossz fog
	Randomizer numberRandom;

	/// <summary>
	/// A zone is complete when its count reaches this value plus one.
	/// </summary>
	int goodFogNr;				//hany jo fog lesz ROUDNBA
	int badFogNr;				//hany rosszza roudnba

	//megvalasztott evas
	GameObject curObj;			//aktualisan mozgatni kivant etel
	/// <summary>
	/// Index of the next free slot in goodPosition; posB does the same for badPosition. Both are
	/// reset each round.
	/// </summary>
	int posG = 0;				//pozicio jo zone-ba
	int posB = 0;				//pozcicio rossz zone-ba
	/// <summary>
	/// Objects the click handlers ignore: the placed food and its zone after a correct drop, or a
	/// zone after a wrong drop.
	/// </summary>
	List<GameObject> clickedAlready; 

	Randomizer joFrk = new Randomizer(0,12);
	Randomizer rosszFrk = new Randomizer(13,25);

	bool canClick;
	bool canClickOnTable;
	GameObject place;

	int countGood;
	int countBad;

	int rounds = 0;							//kor

	//pozciok ahonnt elindulnak az evasa
	Vector3[] foodPosition = {new Vector3(-8.291025f,1.376777f,0f),new Vector3(6.02f,-0.95f,0f),new Vector3(8.46f,-3.9f,0f),
								new Vector3(8.45f,-1.03f,0f),new Vector3(6.01f,1.89f,0f),new Vector3(7.92f,3.93f,0f),
								new Vector3(8.12f,1.47f,0f),new Vector3(2.46f,3.36f,0f),new Vector3(-6.06f,3.73f,0f),
								new Vector3(-8.26f,3.93f,0f),new Vector3(-3.63f,4.01f,0f),new Vector3(-5.9f,-1.78f,0f),
								new Vector3(5.71f,-3.68f,0f),new Vector3(5.02f,3.78f,0f),new Vector3(0.45f,3.79f,0f),
								new Vector3(-1.62f,3.35f,0f),new Vector3(-7.93f,-1.13f,0f),new Vector3(-5.19f,-4.07f,0f),
								new Vector3(-5.91f,1.14f,0f),new Vector3(-8.46f,-4.09f,0f)};

	//pozicio amibe belepnek a jo zone-ba
	Vector3[] goodPosition = {new Vector3(-3.45f,-1.44f,0f),new Vector3(-2.55f,-1.44f,0f),new Vector3(-1.65f,-1.44f,0f),
								new Vector3(-0.72f,-1.44f,0f),new Vector3(-3.45f,-2.66f,0f),new Vector3(-2.54f,-2.66f,0f),
								new Vector3(-1.63f,-2.66f,0f),new Vector3(-0.72f,-2.66f,0f),new Vector3(-2.82f,-3.8f,0f),
								new Vector3(-1.32f,-3.8f,0f)};

	//pozicio amibe belepnek a rossz zone-ba
	Vector3[] badPosition = {new Vector3(0.72f,-1.44f,0f),new Vector3(1.65f,-1.44f,0f),new Vector3(2.55f,-1.44f,0f),
								new Vector3(3.45f,-1.44f,0f),new Vector3(0.72f,-2.66f,0f),new Vector3(1.63f,-2.66f,0f),
								new Vector3(2.54f,-2.66f,0f),new Vector3(3.45f,-2.66f,0f),new Vector3(1.32f,-3.8f,0f),
								new Vector3(2.82f,-3.8f,0f)};

 
	void Start(){
		SoundManager.reset();
		sManager = SoundManager.getInstance();
		
		bgClip = sManager.addSound(bg,"BACKGROUND");
		
		goodFXClip = sManager.addSound(goodFX,"SFX");
		badFXClip = sManager.addSound(badFX,"SFX");
		clickFXClip = sManager.addSound(clickFX,"SFX");
		
		sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
		AudibleSound backgroundMusic = sManager.Play(bgClip);
		backgroundMusic.loop = true;



		//ket fog helye
		ArrayUtils.randomize(ref allFoods);
		joZone.AddComponent<MouseEventSystem>().MouseEvent += checkPlace;
		rosszZone.AddComponent<MouseEventSystem>().MouseEvent += checkPlace;

		//charokra erzekeny mouse scriptek
		for(int i=0; i < allFoods.Length; i++){
			allFoods[i].AddComponent<MouseEventSystem>().MouseEvent += checkFood;
		}
		goGame();
	}	


	void goGame(){

		// Difficulty 0 draws the per-zone targets from Randomizer(0,4); any other level uses
		// Randomizer(0,9).
		if(DificultyLevel.SelectedDifficulty == 0){
			numberRandom = new Randomizer(0,4);
		}else{
			numberRandom = new Randomizer(0,9);
		}

		//enabel colliders
		joZone.GetComponent <BoxCollider2D>().enabled = true;
		rosszZone.GetComponent <BoxCollider2D>().enabled = true;

		//var goodFogNr, var badFogNr is ennyi fog kell mindenbol feltetlen betenned
		//ennyi fog legyen a jo zone-ba
		goodFogNr = numberRandom.getRandom();
		joFogNr.GetComponent <ObjectSequence>().CurrentChildIndex =(uint) goodFogNr;
		Debug.Log(goodFogNr);

		//ennyi fog legyen a rossz zone-ba
		badFogNr = numberRandom.getRandom();
		rosszFogNr.GetComponent <ObjectSequence>().CurrentChildIndex = (uint)badFogNr;
		Debug.Log(badFogNr);

		//hova kattinthatunk
		clickedAlready = new List<GameObject>();
		
		// The first ten entries of allFoods get frames from joFrk and the other ten from rosszFrk.
		// Because of the randomize call in Start, which objects these are depends on that call's
		// result.
		for(int i = 0; i < 20; i++){
			if(i < 10){
				goodNr = joFrk.getRandom();
				allFoods[i].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)goodNr;
			}else{
				badNr = rosszFrk.getRandom();
				allFoods[i].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)badNr;
			}
		}

		//fog spawn
		for(int i=0; i < allFoods.Length; i++){
			allFoods[i].transform.position = foodPosition[i];
			//spawn animacio
			allFoods[i].GetComponent<Transform>().localScale = new Vector3(0, 0, 0);
			allFoods[i].GetComponentInChildren<_2dxFX_Outline>().enabled = false;
		}

		//make spawn animacio
		for(int i=0; i < allFoods.Length; i++){
			allFoods[i].transform.DOScale(1f, 0.2f).SetDelay(0.1f * i);
		}

		canClick = true;

	}	


	private void checkFood(GameObject target, EduUtils.Events.MouseEventType type){

		if(!canClick){
			return;
		}

		if(clickedAlready.Contains(target.gameObject)){
			return;
		}

		// Rejects placed foods, which checkPlace shrank to 0.45, as well as foods still under half
		// size during the spawn animation.
		if((target.transform.localScale.x < 0.5f)){
			return;
		}

		if(type == EduUtils.Events.MouseEventType.DOWN){

			for(int i=0; i < allFoods.Length; i++){
				allFoods[i].GetComponentInChildren<_2dxFX_Outline>().enabled = false;
			}

			target.GetComponentInChildren<_2dxFX_Outline>().enabled = true;
			curObj = target;
			sManager.Play(clickFXClip);
			canClickOnTable = true;
			// A fresh list unblocks any zone that a wrong drop had blocked, so the newly selected
			// food can be tried on either zone.
			clickedAlready = new List<GameObject>();
		}

		if(place != null){
			if(clickedAlready.Contains(place.gameObject)){
				clickedAlready.Remove(place.gameObject);
			}
		}
	}

	private void checkPlace(GameObject target, EduUtils.Events.MouseEventType type){

		if(!canClick){
			return;

		}
		if(clickedAlready.Contains(target.gameObject)){
			return;
		}
		if(!canClickOnTable){
			return;
		}

		if(type == EduUtils.Events.MouseEventType.DOWN){

			//ok hones egeszseges evas bele ?

			//jo fog zone-ba
			if((target.name == "goodSpace") && (curObj.GetComponent<ObjectSequence>().CurrentChildIndex < 13)){
				Debug.Log("ok");


				// Input stays off until popUp0 runs 0.95 s later and moves the food into its slot.
				canClick = false;

				canClickOnTable = false;
				clickedAlready.Add(curObj.gameObject);
				clickedAlready.Add(target.gameObject);

				//battyogas

				place = target;
				GameObject efx = Instantiate(joEffect);
				efx.transform.position = new Vector3(curObj.transform.position.x,curObj.transform.position.y);

				sManager.Play(goodFXClip);
				Invoke("popUp0",0.95f);
				curObj.transform.DOScale(new Vector3(0.45f, 0.45f, 0f), 0.01f); //kisebb legyen hogynem lahtszodik a teli doboz

				countGood ++;
				// For example, a goodFogNr of 2 disables the good zone's collider after the third
				// good placement.
				if(countGood == goodFogNr + 1){
					joZone.GetComponent<BoxCollider2D>().enabled = false;
					Debug.Log("end good");
				}

			
			//rossz fog zone-ba
			}else if((target.name == "badSpace") && (curObj.GetComponent<ObjectSequence>().CurrentChildIndex > 12)){
				Debug.Log("ok");
				
				canClick = false;
				
				
				canClickOnTable = false;
				clickedAlready.Add(curObj.gameObject);
				clickedAlready.Add(target.gameObject);
				place = target;
				
				GameObject efx = Instantiate(rosszEffect);
				efx.transform.position = new Vector3(curObj.transform.position.x,curObj.transform.position.y);
				sManager.Play(goodFXClip);
				Invoke("popUp1",0.95f);
				curObj.transform.DOScale(new Vector3(0.45f, 0.45f, 0f), 0.01f); //kisebb legyen hogynem lahtszodik a teli doboz
				
				countBad++;
				if(countBad == badFogNr + 1){
					rosszZone.GetComponent<BoxCollider2D>().enabled = false;
					Debug.Log("end bad");
				}
			}else{
				// Reaching zero lives ends the game at once. Otherwise the zone is blocked until
				// another food is selected.
				if(lifeHUD.decreaseLifes() == 0){
					Debug.Log("end game bad!");
					die(0);
				}else{
					Debug.Log("bad click");
					sManager.Play(badFXClip);
					clickedAlready.Add(target);
				}
			}

			// When both zones are complete, the next round starts 3 seconds later; popUp0 and
			// popUp1 run the same test and keep input off.
			if((countGood == goodFogNr + 1) && (countBad == badFogNr + 1)){
				canClick = false;
				Invoke("reloadGame",3f);
				Debug.Log("end round");
			}
		}
	}

	void popUp0(){

		if((countGood == goodFogNr + 1) && (countBad == badFogNr + 1)){
			canClick = false;
		}else{
			canClick = true;
		}

		curObj.GetComponentInChildren<_2dxFX_Outline>().enabled = false;
		// Placed foods fill the goodPosition slots in order of placement.
		curObj.transform.position = goodPosition[posG];
		posG++;
	}

	void popUp1(){
		if((countGood == goodFogNr + 1) && (countBad == badFogNr + 1)){
			canClick = false;
		}else{
			canClick = true;
		}

		curObj.GetComponentInChildren<_2dxFX_Outline>().enabled = false;
		curObj.transform.position = badPosition[posB];
		posB++;
	}

	void reloadGame(){

		rounds ++;
		// The third completed round wins. Earlier rounds reset the counters, the slot indices and
		// the randomizers' rules, then goGame deals new frames and targets.
		if(rounds == 3){

			Debug.Log("WIN!!!");
			die(1);
			canClick = false;
		}else{


			canClick = false;
			canClickOnTable = false;
			countBad = 0;
			countGood = 0;
			posB = 0;
			posG = 0;

			joFrk.randomRule.Reset();
			rosszFrk.randomRule.Reset();
			numberRandom.randomRule.Reset();

			goGame();
		}
	}

	void Update(){
	}
}

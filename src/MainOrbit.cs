/*
 * Runs a planet-ordering game in rounds. Each round, one lower planet chosen by numberRandom
 * travels its DOTween path, pauses at waypoint 3 and blinks. The player must then click an upper
 * planet whose numeric name is one away from it, followed by the orbit bearing that same number.
 * Each correct pair animates the matching lower planet onto its orbit, and a wrong orbit costs a
 * life. After two placements the planets move on, the paths rewind and a new round starts, until
 * the difficulty's round count wins the game. canClick and the clickedAlready lists decide which
 * clicks are accepted in each phase.
 */
using System.Collections.Generic;
using DG.Tweening;
using EduUtils.GameUtil;
using UnityEngine;
using EduUtils.Events;
using EduUtils.Sound;
using EduUtils.Common;
using EduUtils.Interface;

public class MainOrbit : MainGameScript {

	public int max_nr;
	/// <summary>
	/// Upper planet sets for difficulty 0 and for other difficulties; only the set matching the
	/// difficulty is shown and clickable, and its object names must parse as integers.
	/// </summary>
	public GameObject[] fentiBolygokMijl = new GameObject[5];
	public GameObject[] fentiBolygokMare = new GameObject[8];
	/// <summary>
	/// Lower planets and their orbits share the upper set's indexing: lentiBolygok[i] moves when
	/// upper planet i is placed.
	/// </summary>
	public GameObject[] lentiBolygok = new GameObject[8];
	public GameObject[] orbits = new GameObject[8];
	
	public AudioClip bg;
	public AudioClip goodFX;
	public AudioClip badFX;
	public AudioClip clickFX;
	
	public LifeHUD lifeHUD;

	private int curNr;
	private Randomizer numberRandom;
	private int prevName;
	private GameObject selectedBolygo;
	/// <summary>
	/// X positions of the active upper planets, collected once and shuffled each round.
	/// </summary>
	private List<float> posX = new List<float> ();
	
	private int myNr;
	private bool canClick;
	/// <summary>
	/// Transforms that ignore clicks: placed planets, filled orbits (the current planet's own
	/// included), and orbits wrongly tried since the last planet selection or placement.
	/// </summary>
	private List<Transform> clickedAlreadyBolygo;
	private List<Transform> clickedAlreadyOrbit;
	private List<Transform> clickedAlreadyOrbitRossz;
	private int rounds = 0;

	private SoundManager sManager = null;
	private SoundClip goodFXClip = null;
	private SoundClip badFXClip = null;
	private SoundClip bgClip = null;
	private SoundClip clickFXClip = null;

	// Use this for initialization
	void Start () {
		SoundManager.reset();
		sManager = SoundManager.getInstance();
		bgClip =  sManager.addSound(bg,"BACKGROUND");
		goodFXClip =  sManager.addSound(goodFX,"SFX");
		badFXClip =  sManager.addSound(badFX,"SFX");
		clickFXClip =  sManager.addSound(clickFX,"SFX");
		sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
		sManager.Play(bgClip).loop = true;


		if (DificultyLevel.SelectedDifficulty == 0) {
			max_nr = 5;

			foreach(GameObject go in fentiBolygokMijl){
				go.SetActive(true);
				go.AddComponent<MouseEventSystem>().MouseEvent += checkThePlanet;
				go.GetComponent<_2dxFX_Outline>()._OutLineSpread = 1f;
				posX.Add(go.transform.position.x);
			}

			foreach(GameObject go in fentiBolygokMare){
				go.SetActive(false);
				go.GetComponent<_2dxFX_Outline>()._OutLineSpread = 1f;
			}

			numberRandom = new Randomizer (1, 3, false);
		}

		else{
			max_nr = 8;

			foreach(GameObject go in fentiBolygokMijl){
				go.SetActive(false);
				go.GetComponent<_2dxFX_Outline>()._OutLineSpread = 1f;
			}
			
			foreach(GameObject go in fentiBolygokMare){
				go.SetActive(true);
				go.AddComponent<MouseEventSystem>().MouseEvent += checkThePlanet;
				go.GetComponent<_2dxFX_Outline>()._OutLineSpread = 1f;
				posX.Add(go.transform.position.x);
			}

			numberRandom = new Randomizer (1,6,false);
		}

		foreach(GameObject go in orbits){
			go.AddComponent<MouseEventSystem>().MouseEvent += checkThePlace;
		}

		goGame ();

	}

	void goGame(){

		foreach(GameObject go in lentiBolygok){
			go.SetActive(true);
			// Every lower planet is shown but held still; only the round's planet is played below.
			go.GetComponent<DOTweenPath>().DOPause();
		}

		// Shuffling the x values and reassigning them in array order rearranges the upper planets;
		// e.g. xs [1, 2, 3] shuffled to [3, 1, 2] moves planet 0 to x 3.
		ArrayUtils.randomizeList (ref posX);

		if (DificultyLevel.SelectedDifficulty == 0) {
			for(int i = 0 ; i < fentiBolygokMijl.Length ; i ++)
			{
				fentiBolygokMijl[i].transform.position = new Vector3(posX[i], fentiBolygokMijl[i].transform.position.y);
			}

		}
		else{
			for(int i = 0 ; i < fentiBolygokMare.Length; i++)
			{
				fentiBolygokMare[i].transform.position = new Vector3(posX[i], fentiBolygokMare[i].transform.position.y);
			}
		}

		curNr = numberRandom.getRandom (false);

		lentiBolygok [curNr].gameObject.SetActive (true);
		lentiBolygok [curNr].GetComponent<DOTweenPath> ().DOPlay ();

		// stopIt runs on each waypoint change; at waypoint 3 it stops the planet, starts its
		// blinking and opens clicks.
		lentiBolygok [curNr].GetComponent<DOTweenPath> ().GetTween ().OnWaypointChange (stopIt);

		clickedAlreadyBolygo = new List<Transform> ();
		clickedAlreadyOrbit = new List<Transform> ();
		clickedAlreadyOrbitRossz = new List<Transform> ();
		// The current planet's own orbit can never be chosen.
		clickedAlreadyOrbit.Add (orbits [curNr].transform);

	}


	void stopIt(int waypointIndex){
		if (waypointIndex == 3) {
			lentiBolygok[curNr].GetComponent<DOTweenPath>().DOPause();
			lentiBolygok[curNr].GetComponent<Blinker>().startBlink();
			canClick = true;

		}
	}

	
	
	void checkThePlanet(GameObject target, MouseEventType type){

		if (!canClick) {
			return;		
		}

		if (clickedAlreadyBolygo.Contains (target.transform)) {
			return;		
		}

		if (type == MouseEventType.CLICK) {
			clickedAlreadyOrbitRossz = new List<Transform> ();
			clickedAlreadyOrbit.Add(orbits [curNr].transform);

			if (DificultyLevel.SelectedDifficulty == 0) {

				foreach (GameObject go in fentiBolygokMijl)
				{
						go.GetComponent<_2dxFX_Outline> ()._OutLineSpread = 1f;
				}
			}

			else{
				foreach(GameObject go in fentiBolygokMare){
					go.GetComponent<_2dxFX_Outline>()._OutLineSpread = 1f;
				}
			}

			// The smaller spread highlights the chosen planet; all the others were just reset to
			// 1.
			target.GetComponent<_2dxFX_Outline> ()._OutLineSpread = 0.0035f;

			prevName = int.Parse (target.name);
			
			// A neighbour is a name one below or above curNr; e.g. with curNr 3, planets 2 and 4
			// become selectedBolygo, while any other planet only plays the bad sound and costs no
			// life.
			if (prevName == curNr - 1 || prevName == curNr + 1) {
				print ("jo bolygo");
				sManager.Play(clickFXClip);
				selectedBolygo = target;
			} else {
				print ("rossz bolygo");
				sManager.Play(badFXClip);
			}
			
		}
	}
	
	void checkThePlace(GameObject target, MouseEventType type){
		
		if (!canClick) {
			return;
		}
		
		if (clickedAlreadyOrbit.Contains (target.transform)) {
			return;
		}
		if (selectedBolygo == null) {
			return;		
		}
		
		if (clickedAlreadyOrbitRossz.Contains (target.transform)) {
			return;		
		}
		
		if (type == MouseEventType.CLICK) {
			int curr = int.Parse (target.name);
			// The orbit must carry the same number as the accepted neighbour; with curNr 3, planet
			// 2 followed by orbit 2 succeeds, but planet 2 followed by orbit 4 fails.
			if ((prevName == curNr - 1 && curr == curNr - 1) || (prevName == curNr + 1 && curr == curNr + 1)) {
				
				// Clicks stay closed while the placed planet animates; stopPlaced reopens them.
				canClick = false;
				foreach(GameObject go in fentiBolygokMijl){
					go.GetComponent<_2dxFX_Outline>()._OutLineSpread = 1f;

				}
				foreach(GameObject go in fentiBolygokMare){
					go.GetComponent<_2dxFX_Outline>()._OutLineSpread = 1f;
					
				}

				print ("ok");
				sManager.Play(goodFXClip);
				clickedAlreadyBolygo.Add(selectedBolygo.transform);
				clickedAlreadyOrbit.Add(target.transform);
				//check if it's the last one
				if(clickedAlreadyBolygo.Count == 2){
					// Two placements, one per neighbour, finish the round, and goDown runs four
					// seconds later.
					canClick = false;
					Invoke("goDown",4f);
				}

				if(DificultyLevel.SelectedDifficulty == 0){
					for(int i = 0 ; i < fentiBolygokMijl.Length ;  i++){
						// The upper planet's index in its array picks the lower planet to animate,
						// and myNr keeps that index for stopPlaced.
						if(selectedBolygo.name == fentiBolygokMijl[i].name){
							lentiBolygok[i].SetActive(true);
							lentiBolygok[i].GetComponent<DOTweenPath>().DOPlay();
							lentiBolygok[i].GetComponent<DOTweenPath>().GetTween().OnWaypointChange(stopPlaced);
							myNr = i;
						}


					}
				}
				else{
					for(int i = 0 ; i < fentiBolygokMare.Length ;  i++){
						if(selectedBolygo.name == fentiBolygokMare[i].name){
							lentiBolygok[i].SetActive(true);
							lentiBolygok[i].GetComponent<DOTweenPath>().DOPlay();
							lentiBolygok[i].GetComponent<DOTweenPath>().GetTween().OnWaypointChange(stopPlaced);
							myNr = i;
						}
					}
				}


				return;
			}		
			else{

				// decreaseLifes returns the lives left; reaching 0 ends the game as a loss before
				// the sound plays or the orbit is blocked.
				if (lifeHUD.decreaseLifes () == 0) {
					Debug.Log("end game bad!");
					die(0);
					return;			
				}
					
				print ("bad click");
				sManager.Play(badFXClip);
				// The wrong orbit stays blocked until the next planet click or placement clears
				// the list.
				clickedAlreadyOrbitRossz.Add(target.transform);
				return;
			}
			
		}
	}

	void stopPlaced(int waypointIndex){
		if (waypointIndex == 3) {
			lentiBolygok [myNr].GetComponent<DOTweenPath> ().DOPause ();

			// Clearing the wrong-orbit list makes those orbits clickable again for the next
			// neighbour.
			clickedAlreadyOrbitRossz = new List<Transform> ();
			// After the second placement, clicks stay closed because goDown is already scheduled.
			if (clickedAlreadyBolygo.Count == 2) {
				canClick = false;
			} else {
				canClick = true;
			}
		}


	}




	void goDown(){

		canClick = false;
		lentiBolygok [curNr]. GetComponent<Blinker> (). stopBlink ();

		for (int i = 0; i < lentiBolygok.Length; i++){
			// Only lower planets below y -0.9 resume their paths.
			if(lentiBolygok[i].transform.position.y < -0.9){
				lentiBolygok[i].GetComponent<DOTweenPath>().DOPlay();
			}
		}

		// The next round is prepared three seconds after the planets start moving.
		Invoke("reloadGame",3f);

	}

	void reloadGame(){
		rounds = rounds + 1;
		// rounds counts finished rounds: difficulty 0 wins after 3 and difficulty 1 after 5.
		if (DificultyLevel.SelectedDifficulty == 0 && rounds == 3) {
			Debug.Log("EndGame");

			die(1);
			return;		
		}

		else if (DificultyLevel.SelectedDifficulty == 1 && rounds == 5) {
			Debug.Log("EndGame");

			die(1);
			return;		
		}

		for (int i = 0; i < lentiBolygok.Length; i++) {
			// Rewinding returns every lower planet to the start of its path before goGame picks
			// the next one.
			lentiBolygok[i].GetComponent<DOTweenPath>().DORewind();
		}


		curNr = 0;
		goGame();
	}



	
	
	// Update is called once per frame
	void Update () {
		
	}
}

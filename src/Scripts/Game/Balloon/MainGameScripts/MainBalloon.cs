/*
 * Runs a balloon counting game. One character shows a random number of balloons, and the player
 * uses plus and minus buttons to give the other character fewer, the same or more, as the spoken
 * prompt asks, then presses check. Start sets the count range from the difficulty, registers the
 * sounds, attaches the mouse handlers and calls askQuestion. askQuestion draws the task, reveals
 * balloons through timed popUp calls and schedules hang, which plays the prompt and unlocks input
 * through katt. A correct check leads to reloadGame, which resets the round and ends the game
 * after five rounds; a wrong check costs a life.
 */
using System;
using System.Collections.Generic;
using EduUtils.GameUtil;
using EduUtils.Sound;
using UnityEngine;
using EduUtils.Visual;
using EduUtils.Events;
using DG.Tweening;
using EduUtils.Interface;

public class MainBalloon : MainGameScript
{
	/// <summary>
	/// Both arrays need at least ten entries, because askQuestion hides indices 0 to 9 and the add
	/// handlers fill up to index 9.
	/// </summary>
	public Transform[] balloonNano = new Transform[10];
	public Transform[] balloonBrarilin = new Transform[10];
	/// <summary>
	/// Holds the balloons shown on the prompting character this round; check compares its size with
	/// currentBalloon, which holds the balloons the player has added.
	/// </summary>
	private List<Transform> totalBalloon = new List<Transform>();
	private List<Transform> currentBalloon = new List<Transform>();

	public GameObject brarilin;
	public GameObject nano;
	public GameObject finishPoint;
	public GameObject finishPointNano;

	public GameObject pluszNanoB;
	public GameObject minuszNanoB;
	public GameObject pluszBrarilinB;
	public GameObject minuszBrarilinB;
	public GameObject checkButt;
	public GameObject poffEffect;
	public GameObject showEffect;
	public GameObject showNanoEff;

	public AudioClip bg;
	public AudioClip goodFX;
	public AudioClip badFX;
	public AudioClip baloonPopFX;
	public AudioClip clickFX;
	/// <summary>
	/// Copied into minden in Start. The clip played is index caracterNr*3+comparision, so
	/// caracterNr 1 with comparision 2 plays index 5.
	/// </summary>
	public AudioClip[] hangok = new AudioClip[6]; 
	public GameObject reloadSound;
	public LifeHUD lifeHUD;

	private SoundClip[] minden = new SoundClip[6];
	private float maxNr;
	private Randomizer szamok;
	/// <summary>
	/// Counts the balloons the player has placed, and is also the index of the next slot to fill.
	/// </summary>
	private int bNr;
	private int currNr;
	/// <summary>
	/// 0 asks for fewer balloons than shown, 1 for the same number and 2 for more, as tested in
	/// check.
	/// </summary>
	private int comparision;
	/// <summary>
	/// With 0, Nano shows the balloons and the player fills Brarilin's side; any other value swaps
	/// the two.
	/// </summary>
	private int caracterNr;
	private int count;
	private int rounds;
	/// <summary>
	/// Every button handler checks this. It is set only in katt, after the prompt has played, and
	/// cleared on a correct answer.
	/// </summary>
	private bool canClick = false;
	private SoundManager sManager;
	private SoundClip goodFXClip;
	private SoundClip badFXClip;
	private SoundClip baloonPopFXClip;
	private SoundClip clickFXClip;
	private SoundClip bgClip;
	private AudibleSound curSound;


	// Use this for initialization
	void Start () 
	{ 
		// Difficulty 0 uses the 1 to 5 range and other levels use 1 to 10; maxNr keeps the top
		// value for the check in askQuestion.
		if (DificultyLevel.SelectedDifficulty == 0)
		{
			szamok = new Randomizer (1, 5, false);
			maxNr = 5;
		} else {
			szamok = new Randomizer (1, 10, false);
			maxNr = 10;
		}
		SoundManager.reset();
		sManager = SoundManager.getInstance ();
		bgClip = sManager.addSound (bg,"BACKGROUND");
		goodFXClip = sManager.addSound (goodFX,"SFX");
		badFXClip = sManager.addSound (badFX,"SFX");
		baloonPopFXClip = sManager.addSound (baloonPopFX,"SFX");
		clickFXClip = sManager.addSound (clickFX,"SFX");

		sManager.getLayerByName ("BACKGROUND").Volume = 0.126f;
		sManager.Play (bgClip).loop = true;



		for (int i = 0; i < hangok.Length; i++)
		{
			minden [i] = sManager.addSound (hangok [i], "VOICE");
		}



		pluszBrarilinB.gameObject.AddComponent<MouseEventSystem>().MouseEvent += addBalloonsBrarilin;
		minuszBrarilinB.gameObject.AddComponent<MouseEventSystem>().MouseEvent += removeBalloonsBrarilin;

		pluszNanoB.gameObject.AddComponent<MouseEventSystem>().MouseEvent += addBalloonsNano;
		minuszNanoB.gameObject.AddComponent<MouseEventSystem>().MouseEvent += removeBalloonsNano;


		checkButt.gameObject.AddComponent<MouseEventSystem>().MouseEvent += check;

		// The plus and minus handlers are removed right after being added, so the components exist
		// for later GetComponent calls but stay silent until askQuestion subscribes the pair for
		// the side the player fills.
		pluszNanoB.gameObject.GetComponent<MouseEventSystem>().MouseEvent -= addBalloonsNano;
		minuszNanoB.gameObject.GetComponent<MouseEventSystem>().MouseEvent -= removeBalloonsNano;

		pluszBrarilinB.gameObject.GetComponent<MouseEventSystem>().MouseEvent -= addBalloonsBrarilin;
		minuszBrarilinB.gameObject.GetComponent<MouseEventSystem>().MouseEvent -= removeBalloonsBrarilin;

		reloadSound.gameObject.AddComponent<MouseEventSystem> ().MouseEvent += ujraHang;
		askQuestion ();
	}

	/// <summary>
	/// Replays the prompt chosen the same way as in hang, first stopping a sound started by an
	/// earlier replay.
	/// </summary>
	void ujraHang(GameObject target, MouseEventType type)
	{
		if (!canClick) 
		{
			return;
		}
		if (type == MouseEventType.UP) 
		{
			if (curSound != null)
			{
				curSound.Stop ();
			}
			if (caracterNr == 0) 
			{
				if (comparision == 0) 
				{
					curSound = sManager.Play (minden [0]);
				}
				else if (comparision == 1)
				{
					curSound = sManager.Play (minden [1]);
				}
				else {
					curSound = sManager.Play (minden [2]);
				}

			} 
			else 
			{
				if (comparision == 0) 
				{
					curSound = sManager.Play (minden [3]);
				}
				else if (comparision == 1)
				{
					curSound = sManager.Play (minden [4]);
				}
				else {
					curSound = sManager.Play (minden [5]);
				}
			}
		}




	}

	/// <summary>
	/// Resets both characters to child 0 and hides all balloons, then draws a comparison and a
	/// shown count, reveals the shown balloons, enables the other side's buttons and schedules the
	/// prompt.
	/// </summary>
	void askQuestion()
	{
		brarilin.GetComponent<ObjectSequence>().CurrentChildIndex = 0;
		nano.GetComponent<ObjectSequence>().CurrentChildIndex = 0;

		for (int i = 0; i < 10; i++) 
		{
			balloonNano [i].gameObject.SetActive (false);
			balloonBrarilin [i].gameObject.SetActive (false);
		}
		Randomizer com = new Randomizer(0, 2, false);
		comparision = com.getRandom (true);
		Debug.Log (comparision);
		bool ok = false;
		// Redraws until the count fits the comparison. "Fewer" needs at least 2 shown, because
		// check demands one placed balloon, and "more" rejects maxNr. For example, comparision 0
		// with a draw of 1 loops again.
		do{
			ok = true;
			currNr = szamok.getRandom (true);

			if (comparision == 0) 
			{
				if (currNr <= 1) 
				{
					ok = false;
				}
			}
			if(comparision == 2)
			{
				if (currNr == maxNr)
				{
					ok = false;
				}
			}

		}while(!ok);

		Randomizer caracter = new Randomizer(0, 1, false);
		caracterNr = caracter.getRandom(true);
		// With caracterNr 0, Nano shows the balloons and Brarilin's buttons are enabled; the else
		// branch mirrors this.
		if (caracterNr == 0) 
		{
			nano.GetComponent<ObjectSequence>().CurrentChildIndex = 1;

			pluszBrarilinB.gameObject.GetComponent<MouseEventSystem>().MouseEvent += addBalloonsBrarilin;
			minuszBrarilinB.gameObject.GetComponent<MouseEventSystem>().MouseEvent += removeBalloonsBrarilin;

			for (int i = 0; i < currNr; i++) 
			{
				
				// Balloon i appears 0.2*i seconds from now. popUp reveals balloons by its own
				// counter, so the i-th call shows balloon i.
				Invoke ("popUp",0.2f*i);

				totalBalloon.Add (balloonNano [i]);

				// Stretches the balloon's string from the balloon to the shared finish point at z
				// -1.
				balloonNano [i].gameObject.GetComponent<LineRenderer> ().SetPosition(0,new Vector3(balloonNano[i].transform.position.x, balloonNano[i].transform.position.y,-1));
				balloonNano [i].gameObject.GetComponent<LineRenderer>().SetPosition(1, new Vector3(finishPointNano.transform.position.x, finishPointNano.transform.position.y, -1));
				balloonNano [i].gameObject.GetComponent<LineRenderer> ().sortingLayerName = "foreground3";
			}
		} 
		else
		{
			brarilin.GetComponent<ObjectSequence>().CurrentChildIndex = 1;

			pluszNanoB.gameObject.GetComponent<MouseEventSystem>().MouseEvent += addBalloonsNano;
			minuszNanoB.gameObject.GetComponent<MouseEventSystem>().MouseEvent += removeBalloonsNano;

			for (int i = 0; i < currNr; i++) 
			{
				Invoke ("popUp",0.2f*i);

				totalBalloon.Add (balloonBrarilin [i]);

				balloonBrarilin [i].gameObject.GetComponent<LineRenderer> ().SetPosition(0,new Vector3(balloonBrarilin[i].transform.position.x, balloonBrarilin[i].transform.position.y,-1));
				balloonBrarilin [i].gameObject.GetComponent<LineRenderer>().SetPosition(1, new Vector3(finishPoint.transform.position.x, finishPoint.transform.position.y, -1));
				balloonBrarilin [i].gameObject.GetComponent<LineRenderer> ().sortingLayerName = "foreground3";
			}
		}
		// The prompt starts after 1 s, so with more than 6 shown balloons the last ones still pop
		// up after it begins.
		Invoke ("hang", 1.0f);

	}

	/// <summary>
	/// Plays the prompt and calls katt after the clip's length, so the buttons stay inactive while
	/// it speaks.
	/// </summary>
	void hang()
	{
		if (caracterNr == 0) 
		{
			if (comparision == 0) 
			{
				Invoke("katt",sManager.Play (minden [0]).Sound.Length);
			}
			else if (comparision == 1)
			{
				Invoke("katt",sManager.Play (minden [1]).Sound.Length);
			}
			else {
				Invoke("katt",sManager.Play (minden [2]).Sound.Length);
			}

		} 
		else 
		{
			if (comparision == 0) 
			{
				Invoke("katt",sManager.Play (minden [3]).Sound.Length);
			}
			else if (comparision == 1)
			{
				Invoke("katt",sManager.Play (minden [4]).Sound.Length);
			}
			else {
				Invoke("katt",sManager.Play (minden [5]).Sound.Length);
			}
		}
	}

	void katt()
	{
		canClick = true;
	}

	/// <summary>
	/// Shows the next balloon on the displaying side; this relies on count being 0 at the start of
	/// each round.
	/// </summary>
	void popUp()
	{
		if (caracterNr == 0) 
		{
			balloonNano [count].gameObject.SetActive (true);
		} 
		else 
		{
			balloonBrarilin [count].gameObject.SetActive (true);
		}
		count++;
	}

	void check(GameObject target, MouseEventType type)
	{
		if (!canClick) 
		{
			return;
		}

		if (bNr < 1)
		{
			return;
		}
		if (type == MouseEventType.UP) 
		{
			// Correct when the placed count relates to the shown count as comparision asks. For
			// example, comparision 2 with 4 shown needs 5 or more placed.
			if ((comparision == 0 && currentBalloon.Count < totalBalloon.Count) || (comparision == 1 && currentBalloon.Count == totalBalloon.Count) || (comparision == 2 && currentBalloon.Count > totalBalloon.Count)) 
			{
				Debug.Log ("ok");
				if (curSound != null)
				{
					curSound.Stop ();
				}
				sManager.Play (goodFXClip);
				// Input stays locked through the 2 s wait before the next question until katt
				// reopens it.
				canClick = false;
				if (caracterNr == 0) 
				{
					brarilin.GetComponent<ObjectSequence>().CurrentChildIndex = 1;
				} else {
					nano.GetComponent<ObjectSequence>().CurrentChildIndex = 1;
				}

				reloadGame ();
			} 
			else 
			{
				// When decreaseLifes returns 0, the game ends with die(0) and no bad sound plays.
				if (lifeHUD.decreaseLifes () == 0)
				{
					Debug.Log ("end game bad!");
					this.die (0);
					return;
				}
				Debug.Log ("bad click");
				sManager.Play (badFXClip);
				if (caracterNr == 0) 
				{
					brarilin.GetComponent<ObjectSequence>().CurrentChildIndex = 2;
				} else {
					nano.GetComponent<ObjectSequence>().CurrentChildIndex = 2;
				}
			}
		}
	}

	/// <summary>
	/// Fills the next Nano slot, up to ten, draws its string, records it in currentBalloon and
	/// plays a click.
	/// </summary>
	void addBalloonsNano(GameObject target, MouseEventType type)
	{
		if (!canClick) 
		{
			return;
		}
		if (type == MouseEventType.UP) 
		{
			nano.GetComponent<ObjectSequence>().CurrentChildIndex = 1;
			if (bNr < 0)
			{
				bNr = 0;
				nano.GetComponent<ObjectSequence>().CurrentChildIndex = 0;
			}
			if (bNr <= 9) 
			{
				balloonNano [bNr].gameObject.SetActive (true);
				GameObject show = Instantiate (showNanoEff);
				show.transform.position = new Vector3(balloonNano [bNr].position.x, balloonNano [bNr].position.y + 1);



				balloonNano[bNr].gameObject.GetComponent<LineRenderer> ().SetPosition(0,new Vector3(balloonNano[bNr].transform.position.x, balloonNano[bNr].transform.position.y,-1));
				balloonNano [bNr].gameObject.GetComponent<LineRenderer>().SetPosition(1, new Vector3(finishPointNano.transform.position.x, finishPointNano.transform.position.y, -1));

				currentBalloon.Add (balloonNano [bNr]);
				sManager.Play (clickFXClip);
				bNr++;
			}
		}
	}
	void removeBalloonsNano(GameObject target, MouseEventType type)
	{
		if (!canClick) 
		{
			return;
		}
		if (type == MouseEventType.UP) 
		{
			// Decrements first, so bNr points at the last added balloon. With none placed it drops
			// to -1 and is set back to 0; for example, bNr 3 becomes 2 and hides balloon 2.
			bNr--;
			if (bNr > -1)
			{
				balloonNano [bNr].gameObject.SetActive (false);
				currentBalloon.Remove (balloonNano [bNr]);
				GameObject poff = Instantiate (poffEffect);
				poff.transform.position = new Vector3(balloonNano [bNr].position.x, balloonNano [bNr].position.y + 1);
				sManager.Play (baloonPopFXClip);

				if (bNr == 0)
				{
					nano.GetComponent<ObjectSequence>().CurrentChildIndex = 0;
				}
			}
			else 
			{
				bNr = 0;
			}

		}
	}
	/// <summary>
	/// Mirrors addBalloonsNano for Brarilin's balloons, effect and finish point.
	/// </summary>
	void addBalloonsBrarilin(GameObject target, MouseEventType type)
	{
		if (!canClick) 
		{
			return;
		}
		if (type == MouseEventType.UP) 
		{
			
			brarilin.GetComponent<ObjectSequence>().CurrentChildIndex = 1;
			if (bNr < 0)
			{
				bNr = 0;
				brarilin.GetComponent<ObjectSequence>().CurrentChildIndex = 0;
			}
			if (bNr <= 9) 
			{
				balloonBrarilin [bNr].gameObject.SetActive (true);
				GameObject show = Instantiate (showEffect);
				show.transform.position = new Vector3(balloonBrarilin [bNr].position.x, balloonBrarilin [bNr].position.y + 1);


				balloonBrarilin[bNr].gameObject.GetComponent<LineRenderer> ().SetPosition(0,new Vector3(balloonBrarilin[bNr].transform.position.x, balloonBrarilin[bNr].transform.position.y,-1));
				balloonBrarilin [bNr].gameObject.GetComponent<LineRenderer>().SetPosition(1, new Vector3(finishPoint.transform.position.x, finishPoint.transform.position.y, -1));
				currentBalloon.Add (balloonBrarilin [bNr]);



				sManager.Play (clickFXClip);
				bNr++;
			}
		}
	}
	void removeBalloonsBrarilin(GameObject target, MouseEventType type)
	{
		if (!canClick) 
		{
			return;
		}
		if (type == MouseEventType.UP) 
		{
			bNr--;
			if (bNr > -1)
			{
				balloonBrarilin [bNr].gameObject.SetActive (false);
				currentBalloon.Remove (balloonBrarilin [bNr]);
				GameObject poff = Instantiate (poffEffect);
				poff.transform.position = new Vector3(balloonBrarilin [bNr].position.x, balloonBrarilin [bNr].position.y + 1);
				sManager.Play (baloonPopFXClip);

				if (bNr == 0)
				{
					brarilin.GetComponent<ObjectSequence>().CurrentChildIndex = 0;
				}
			}
			else 
			{
				bNr = 0;
			}

		}
	}

	/// <summary>
	/// Clears the round state and unsubscribes all four plus and minus handlers. Removing a
	/// delegate that was never added does nothing, so unsubscribing the pair askQuestion skipped
	/// does no harm. Balloons stay visible until askQuestion hides them.
	/// </summary>
	void reloadGame()
	{
		bNr = 0;
		count = 0;
		currentBalloon.Clear ();
		totalBalloon.Clear ();
		currNr = 0;
		comparision = 0;
		caracterNr = 0;

		pluszNanoB.gameObject.GetComponent<MouseEventSystem>().MouseEvent -= addBalloonsNano;
		minuszNanoB.gameObject.GetComponent<MouseEventSystem>().MouseEvent -= removeBalloonsNano;

		pluszBrarilinB.gameObject.GetComponent<MouseEventSystem>().MouseEvent -= addBalloonsBrarilin;
		minuszBrarilinB.gameObject.GetComponent<MouseEventSystem>().MouseEvent -= removeBalloonsBrarilin;

		// rounds counts only correct answers. The fifth ends the game with die(1); otherwise the
		// next question comes after 2 s.
		rounds++;
		if (rounds == 5)
		{
			Debug.Log("END GAME!!!");
			die (1);
		}
		else 
		{
			Invoke ("askQuestion", 2f);
		}

	}






	// Update is called once per frame
	void Update () {
		
	}
}

/*
 * Runs a sum game. Each round shows firstNr trees of one drawn kind and secondNr of another drawn
 * kind, and the player presses the key for their total. A correct key shows the sum digit and
 * fills thirdBox one tree every 0.1 s, and reloadGame starts the next round 2 s later. A wrong key
 * costs a life and is ignored for the rest of the round, and the game ends with die(0) when lives
 * run out.
 */
using UnityEngine;
using EduUtils.GameUtil;
using EduUtils.Events;
using EduUtils.Sound;
using EduUtils.Interface;
using System.Collections.Generic;
using EduUtils.Visual;

public class mainC5G2 : MainGameScript {
    public GameObject[] firstBox = new GameObject[9];
    public GameObject[] secondBox = new GameObject[2];
    public GameObject[] thirdBox = new GameObject[10];
    public GameObject number1;
    public GameObject number2;
    public GameObject number3;
    public GameObject[] numberKeys;
    public AudioClip bg;
    public AudioClip goodFX;
    public AudioClip badFX;
    bool canClick = true;
    Randomizer treeRandom = new Randomizer(0, 3);
    Randomizer plusNr = new Randomizer(1, 2);
    List<GameObject> clickedAlready;


    List<GameObject> activeKeys=new List<GameObject>();
    Randomizer resultRandom;

    public LifeHUD lifeHUD;

    int treeFr;
    int firstNr;
    int secondNr;

    GameObject numberKeyHolder;

    public GameObject effect;

    SoundManager sManager;
    SoundClip goodFXClip, badFXClip, bgClip;

	void Start () 
	{

        SoundManager.reset();
        sManager = SoundManager.getInstance();
        bgClip = sManager.addSound(bg, "BACKGROUND");
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
        sManager.Play(bgClip).loop = true;

        numberKeyHolder = numberKeys[0].transform.parent.gameObject;

        // Difficulty 0 keeps keys 0 to 4, shifts the keypad to x 4.94 and draws firstNr from
        // Randomizer(1, 4). Other levels keep all keys and use Randomizer(3, 9).
        if (DificultyLevel.SelectedDifficulty == 0)
        {
            Vector3 newPos = numberKeyHolder.transform.position;
            newPos.x = 4.94f;
            numberKeyHolder.transform.position = newPos;

            for(int i=0;i<numberKeys.Length;i++)
            {
                if(i<=4)
                {
                    activeKeys.Add(numberKeys[i]);
                }
                else
                {
                    numberKeys[i].SetActive(false);
                }
            }

            resultRandom = new Randomizer(1, 4);
            
        }
        else
        {
            activeKeys.AddRange(numberKeys);
            resultRandom = new Randomizer(3, 9);
        }

        foreach(GameObject g in activeKeys)
        {
            g.AddComponent<MouseEventSystem>().MouseEvent += new GenericMouseEvent<GameObject>.MouseDelegate(keyMouseHandler);
        }

        doGame();

	}
    void doGame()
    {
        // A fresh list each round makes keys marked wrong last round clickable again.
        clickedAlready=new List<GameObject>();

        for (int i = 0; i < firstBox.Length; i++)
        {
            firstBox[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < secondBox.Length; i++)
        {
            secondBox[i].gameObject.SetActive(false);

        }

        for (int i = 0; i < thirdBox.Length; i++)
        {
            thirdBox[i].gameObject.SetActive(false);

        }
        number3.gameObject.SetActive(false);


        firstNr = resultRandom.getRandom();
        // Digit sequences are zero-based, so a value of n shows child n - 1.
        number1.GetComponent<ObjectSequence>().CurrentChildIndex = (uint)(firstNr - 1);

        if (DificultyLevel.SelectedDifficulty == 0)
        {
            secondNr = 1;
            number2.GetComponent<ObjectSequence>().CurrentChildIndex = (uint)(secondNr-1);
        }
        else
        {
            // When firstNr is 9, secondNr is held to 1 so the sum stays within the default ten
            // thirdBox slots.
            if (firstNr == 9)
                secondNr = 1;
            else
                secondNr = plusNr.getRandom(true);
            number2.GetComponent<ObjectSequence>().CurrentChildIndex = (uint)(secondNr - 1);
        }



        for (int i = 0; i < 2; i++)
        {
            // A kind is drawn for each group, and treeFr keeps the second group's kind for
            // keyMouseHandler.
            treeFr = treeRandom.getRandom();
            if (i == 0)
            {
                for (int y = 0; y < firstNr; y++)
                {
                    firstBox[y].gameObject.SetActive(true);
                    firstBox[y].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)treeFr;
                }
            }
            else
            {
                for (int y = 0; y < secondNr; y++)
                {
                    secondBox[y].gameObject.SetActive(true);
                    secondBox[y].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)treeFr;

                }
            }

        }

        Debug.Log(firstNr);
        Debug.Log(secondNr);
        Debug.Log(firstNr + secondNr);
        canClick = true;

    }

	private void keyMouseHandler(GameObject target, MouseEventType type)
	{
		if (type == MouseEventType.DOWN && this.canClick && !clickedAlready.Contains(target)) {
			// A key's value is its index in activeKeys plus one.
			if (activeKeys.IndexOf (target) + 1 == firstNr + secondNr) {
				Debug.Log ("ok");
				GameObject g = Instantiate (effect);
				g.transform.position = number3.transform.position;
				sManager.Play (goodFXClip);
				number3.gameObject.SetActive (true);
				number3.GetComponent<ObjectSequence> ().CurrentChildIndex = (uint)(firstNr + secondNr - 1);
				for (int i = 0; i < firstNr + secondNr; i++) {
					if (i < firstNr) {
						// The first firstNr slots copy the first group's kinds, and the rest take
						// treeFr.
						thirdBox [i].GetComponent<ObjectSequence> ().CurrentChildIndex = firstBox [i].GetComponent<ObjectSequence> ().CurrentChildIndex;
					} else {
						thirdBox [i].GetComponent<ObjectSequence> ().CurrentChildIndex = (uint)treeFr;
					}
					// Each activate call reveals thirdBox[counter] and then counts up, so slots
					// appear in index order. For example, a sum of 4 shows slots 0 to 3 at 0, 0.1,
					// 0.2 and 0.3 s.
					Invoke ("activate", 0.1f * i);
				}


				canClick = false;
				Invoke ("reloadGame", 2f);

			} else {
				if (lifeHUD.decreaseLifes () == 0) {
					Debug.Log ("end game bad!");
					die (0);
				} else {
					Debug.Log ("bad click");
					sManager.Play (badFXClip);
					// A wrong key is added only when lives remain, and it stays ignored until
					// doGame clears the list.
					clickedAlready.Add (target);
				}

			}
		}
	}

	int counter=0;

    void activate()
    {
        thirdBox[counter].gameObject.SetActive(true);
        counter++;
    }

    void reloadGame()
    {
        rounds++;

        // rounds is counted before this check, so difficulty 0 ends after its fourth solved round
        // and difficulty 1 after its sixth; any other level never reaches die(1) here.
        if ((DificultyLevel.SelectedDifficulty == 0 && rounds == 4) || (DificultyLevel.SelectedDifficulty == 1 && rounds == 6))
        {
            Debug.Log("end game good");
            canClick = false;
            die(1);

        }
        else
        {
            // counter restarts so the next reveal begins at slot 0. The tree-kind rule is reset
            // before the new round.
            counter = 0;
            treeRandom.randomRule.Reset();
            doGame();
        }
    }

    int rounds;


    void Update () 
    {
	
	}
}

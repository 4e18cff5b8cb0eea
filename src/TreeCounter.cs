/*
 * Runs an addition quiz. Each question shows a random number of big trees of two drawn kinds. The
 * player presses number keys for the first kind's count, the second kind's count and the total,
 * filling three boxes in order. After the third correct key, a result effect runs; its second loop
 * callback asks the next question. A wrong key costs a life and ends the game with die(0) when no
 * lives remain, and finishing toAsk questions ends it with die(1).
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EduUtils.GameUtil;
using EduUtils.Events;
using EduUtils.Sound;
using EduUtils.Visual;
using EduUtils.Interface;

public class TreeCounter : MainGameScript {

    public int toAsk=5;
    public ObjectSequence[] bigTrees;
	public ObjectSequence smallTree0,smallTree1,resultSmallTree0,resultSmallTree1;
	public SpriteRenderer[] boxes;
	public GameObject[] numberKeys;
	public ObjectSequence numberSequence0,numberSequence1,numberSequence2;
	public Sprite boxNormalSprite,boxHighlightSprite;
	public TweenCallbackHelper resultGoodEffect;
	public GameObject goodSelectEffect;

	private List<ObjectSequence> activeTrees=new List<ObjectSequence>();
	private List<ObjectSequence> numberSequences=new List<ObjectSequence>();
	private GameObject numberKeyHolder;
	private List<GameObject> activeKeys=new List<GameObject>();
    private Randomizer typeRandom = new Randomizer(1, 4);
    private Randomizer resultRandom;

	private TweenCallbackHelper currentGoodResultEffect;

	private int type1;
	private int type2;
	private int type1Count, type2Count,result;
	private int[] checkerNumbers;
	private int resultEffectLoopCount;

	[ReadOnly]
	public int asked=0;
	[ReadOnly]
	public int currentBox=0;
	[ReadOnly]
	public bool canClick=false;

	public AudioClip bg;
	public AudioClip goodFX;
	public AudioClip badFX;
	public AudioClip sparkleFX;

	public LifeHUD lifeHUD;

	private SoundManager sManager;
	private SoundClip goodFXClip, badFXClip, sparkleFXClip, bgClip;

	public void Start () {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        bgClip = sManager.addSound(bg, "BACKGROUND");
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        sparkleFXClip = sManager.addSound(sparkleFX, "SFX");
        sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
        sManager.Play(bgClip).loop=true;


        numberKeyHolder=numberKeys[0].transform.parent.gameObject;
		numberSequences.Add(numberSequence0);
		numberSequences.Add(numberSequence1);
		numberSequences.Add(numberSequence2);

        // Difficulty 0 keeps trees and keys 0 to 4, moves the keypad to x 4.94 and builds totals
        // from Randomizer(3, 5). Any other level keeps all of them and uses Randomizer(3, 10).
        if(DificultyLevel.SelectedDifficulty == 0)
        {
            for(int i=0;i<bigTrees.Length;i++)
            {
                if(i<=4)
                {
                    activeTrees.Add(bigTrees[i]);
                }
                else
                {
                    bigTrees[i].gameObject.SetActive(false);
                }
            }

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

            Vector3 newPos = numberKeyHolder.transform.position;
            newPos.x = 4.94f;
            numberKeyHolder.transform.position = newPos;

            resultRandom = new Randomizer(3, 5);
        }
        else
        {
            activeKeys.AddRange(numberKeys);
            activeTrees.AddRange(bigTrees);
            resultRandom = new Randomizer(3, 10);
        }
			
        foreach(GameObject g in activeKeys)
        {
            g.AddComponent<MouseEventSystem>().MouseEvent += new GenericMouseEvent<GameObject>.MouseDelegate(keyMouseHandler);
        }
			
		putQuestion();
	}



	public void resultEffectCircleDone(GameObject target)
	{
		resultEffectLoopCount++;
		// This callback runs once per effect loop. On the second loop it completes the effect's
		// tweens, stops emission, destroys the effect after 0.5 s and puts the next question.
		if (resultEffectLoopCount >= 2) {
			resultEffectLoopCount = 0;
			DG.Tweening.DOTween.Kill (target, true);
			currentGoodResultEffect.TweenEventGameObject -= resultEffectCircleDone;
			target.GetComponent<ParticleSystem> ().enableEmission=false;
			StartCoroutine (destroyEffect (target,0.5f));
			putQuestion();
		}
	}

    IEnumerator destroyEffect(GameObject target,float delay)
	{
		yield return new WaitForSeconds (delay);
		Destroy (target);
	}

	private void keyMouseHandler (GameObject target, MouseEventType type)
	{
		if (type == MouseEventType.DOWN && this.canClick) {
			// A key's value is its index in activeKeys plus one. It must match
			// checkerNumbers[currentBox], so answers go first count, second count, then total.
			if (activeKeys.IndexOf (target) + 1 == checkerNumbers [currentBox]) {
				Debug.Log ("Good click!");
				sManager.Play (goodFXClip);
				numberSequences [currentBox].gameObject.SetActive (true);
				// The box digit shows the key's zero-based index as its child.
				numberSequences [currentBox].CurrentChildIndex = (uint)(activeKeys.IndexOf (target));
				currentBox++;
				// At 3, all boxes are filled, and clicks stay off until resultEffectCircleDone
				// puts the next question.
				if (currentBox == 3) {
					Debug.Log ("Solved!");
					canClick = false;
					currentGoodResultEffect = Instantiate (resultGoodEffect);
					currentGoodResultEffect.TweenEventGameObject += resultEffectCircleDone;
					sManager.Play (sparkleFXClip);
				} else {
					Instantiate (goodSelectEffect, boxes [currentBox - 1].transform.position, new Quaternion ());
					showBox ();
				}
			} else {
				// currentBox does not move on a miss, so the player retries the same box.
				if (lifeHUD.decreaseLifes () == 0) {
					Debug.Log ("end game bad!");
					die (0);
				} else {
					Debug.Log ("bad click");
					sManager.Play (badFXClip);
				}

			}
		}
	}

	private void putQuestion()
	{
		// asked counts questions already put, so the game ends when the next one would exceed
		// toAsk.
		if (asked >= toAsk) {
			Debug.Log ("end game good");
			canClick = false;
			die (1);
		} else {
			bool solvable=false;
			while(!solvable)
			{
				solvable = true;
				result = resultRandom.getRandom();
				// The bounds are result - 2 and result - 1, and the second count is the rest. For
				// a result of 5 the bounds are 3 and 4, and a first count of 3 leaves 2; any
				// non-positive count redraws everything.
				Randomizer countRandom = new Randomizer(result - 2, result - 1);
				type1Count = countRandom.getRandom ();
				type2Count = result - type1Count;
				if (type1Count <= 0 || type2Count <= 0 || result <= 0) {
					solvable = false;
				}
			}

			Debug.Log (type1Count.ToString () + "+" + type2Count.ToString () + "=" + result.ToString ());

			Randomizer treeRandom = new Randomizer (1, result);
			type1 = typeRandom.getRandom () - 1;
			type2 = typeRandom.getRandom () - 1;
			// Every big tree is hidden first, including those turned off for difficulty 0, and
			// only the drawn ones are shown again.
			foreach(ObjectSequence tree in bigTrees)
			{
				tree.gameObject.SetActive (false);
			}
			for (int i = 0; i < result; i++) {
				// Trees are turned on from treeRandom's draw, and each kind is set on the tree
				// found through randomRule.getLastBlock(). The first type1Count passes use type1
				// and the rest use type2.
				int toActivace = treeRandom.getRandom () - 1;
				bigTrees [toActivace].gameObject.SetActive (true);
				if (i < type1Count) {
					bigTrees [treeRandom.randomRule.getLastBlock () - 1].CurrentChildIndex = (uint)type1;
				} else {
					bigTrees [treeRandom.randomRule.getLastBlock () - 1].CurrentChildIndex = (uint)type2;
				}
			}
				

			smallTree0.CurrentChildIndex = (uint)type1;
			smallTree1.CurrentChildIndex = (uint)type2;
			resultSmallTree0.CurrentChildIndex = (uint)type1;
			resultSmallTree1.CurrentChildIndex = (uint)type2;

			numberSequence0.gameObject.SetActive (false);
			numberSequence1.gameObject.SetActive (false);
			numberSequence2.gameObject.SetActive (false);
			currentBox = 0;
			// The expected answers, in box order.
			checkerNumbers = new int[] {type1Count, type2Count, result};
			canClick = true;
			showBox ();
			asked++;
		}

	}
	private void showBox()
	{
		for (int i = 0; i < boxes.Length; i++) {
			if (i == currentBox) {
				// Only the box at currentBox gets the highlight sprite.
				boxes [i].sprite=boxHighlightSprite;
			} else {
				boxes [i].sprite=boxNormalSprite;
			}
		}
		canClick = true;
	}
}

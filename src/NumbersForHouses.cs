/*
 * Runs a number-ordering game. Numbered circles must be clicked in sequence, and each correct
 * circle flies into the next bubble slot. Start picks five or ten circle, bubble and rock sets by
 * difficulty, assigns each circle a random child index as its number, and starts a blink loop that
 * highlights the current slot. The first click fixes the direction: the lowest number counts up,
 * the highest counts down. Wrong clicks cost a life and the circle is ignored until the next
 * correct click. Filling the last slot ends the game with die(1), losing the last life with
 * die(0).
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using EduUtils.Common;
using EduUtils.GameUtil;
using EduUtils.Events;
using EduUtils.Visual;
using EduUtils.Sound;
using EduUtils.Interface;

public class NumbersForHouses : MainGameScript
{
    public LifeHUD lifeHUD;

    public int max_nr;
    public float blinkSpeed = 0.4f;
    /// <summary>
    /// Parallel arrays: entry i of the circle, bubble and rock arrays belong together and are
    /// filtered together in Start.
    /// </summary>
    public Transform[] karikaNr= new Transform[10];
    public Transform[] bubbles;
    public Transform[] rocks;
    public Transform[] showingCircles;
    public Transform[] showingBubbles;
    public Transform[] showingRocks;
    public GameObject effectPre;
    public AudioClip bg, goodFX, badFX, clickFX;
    private bool canClick = true;
    private bool isFirstClick = true;

    /// <summary>
    /// Sets the duration of circle-to-bubble moves from their start and end positions.
    /// </summary>
    private TimeCalculator timeCalc = new TimeCalculator(5.07f, 0.4f);
    /// <summary>
    /// The bubble slot to fill next, and the count of correct clicks so far.
    /// </summary>
    private int currentBubbleIndex;
    private ObjectSequence selectedCircle;
    /// <summary>
    /// Circles clicked wrongly since the last correct click; clicks on them are ignored.
    /// </summary>
    private List<Transform> clickedWrong;
    private bool isGoingDown;

    SoundManager sManager;
    SoundClip goodFXClip, badFXClip, clickFXClip;
    SoundClip bgClip;

    void Start()
    {
        SoundManager.reset();
        this.sManager = SoundManager.getInstance();
        this.bgClip = this.sManager.addSound(this.bg, "BACKGROUND");
        goodFXClip = this.sManager.addSound(this.goodFX, "SFX");
        badFXClip = this.sManager.addSound(this.badFX, "SFX");
        clickFXClip = this.sManager.addSound(this.clickFX, "SFX");
        this.sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
        this.sManager.Play(this.bgClip).loop = true;


        // Easy mode keeps the slots nrInter accepts and hides the rest. The arrays hold five
        // entries, so exactly five of the ten indices must pass.
        if (DificultyLevel.SelectedDifficulty == 0)
        {
            max_nr = 5;
            showingCircles = new Transform[5];
            showingBubbles = new Transform[5];
            showingRocks = new Transform[5];
            NumberRange nrInter = new NumberRange(3, 7);
            int j = 0;
            for (int i = 0; i <= 9; i++)
            {
                if (nrInter.verify(i, NumberRange.ComparisonMethod.EQ))
                {
                    showingCircles[j] = karikaNr[i];
                    showingBubbles[j] = bubbles[i];
                    showingRocks[j] = rocks[i];
                    j++;
                }
                else
                {
                    karikaNr[i].gameObject.SetActive(false);
                    bubbles[i].gameObject.SetActive(false);
                    rocks[i].gameObject.SetActive(false);
                }
            }
            Randomizer numbers1_5 = new Randomizer(1, 5, false);
            foreach (Transform t in showingCircles)
            {
                GameObject target = t.gameObject;
                // Each circle's child index is its number minus one, drawn from 1 to 5 here, or 1
                // to 10 on the harder path.
                target.GetComponent<ObjectSequence>().CurrentChildIndex = (uint)(numbers1_5.getRandom(false) - 1);
                target.AddComponent<MouseEventSystem>().MouseEvent += circleClick;
            }
        }
        else
        {
            this.showingCircles = this.karikaNr;
            this.showingBubbles = this.bubbles;
            this.showingRocks = this.rocks;
            this.max_nr = 10;
            Randomizer numbers1_10 = new Randomizer(1, 10, false);
            foreach (Transform t in showingCircles)
            {
                GameObject target = t.gameObject;
                target.GetComponent<ObjectSequence>().CurrentChildIndex = (uint)(numbers1_10.getRandom(false) - 1);
                target.AddComponent<MouseEventSystem>().MouseEvent += circleClick;
            }
        }

        // max_nr becomes the highest child index, 4 or 9, which the descending check subtracts
        // from.
        max_nr--;
        StartCoroutine(doBlink());
        clickedWrong = new List<Transform>();
    }


    void circleClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.DOWN)
        {
            // Ignored circles and clicks during a flight are dropped without costing a life.
            if (clickedWrong.Contains(target.transform) || !this.canClick)
                return;

            ObjectSequence target_obj_seq = target.GetComponent<ObjectSequence>();
            if (isFirstClick)
            {
                // The first correct click must be the lowest or highest number; choosing the
                // highest switches to counting down.
                if (target_obj_seq.CurrentChildIndex == 0 || target_obj_seq.CurrentChildIndex == (showingCircles.Length - 1))
                {
                    isFirstClick = false;
                    if (target_obj_seq.CurrentChildIndex == (showingCircles.Length - 1))
                        isGoingDown = true;
                    doGoodClick(target);
                }
                else
                    doBadClick(target);
            }
            else
            {
                if (!isGoingDown)
                {
                    Debug.Log("Target number is: " + target_obj_seq.CurrentChildIndex.ToString() + " current bubble is: " + currentBubbleIndex.ToString());
                    if (target_obj_seq.CurrentChildIndex == currentBubbleIndex)
                    {
                        doGoodClick(target);
                    }
                    else
                    {
                        doBadClick(target);
                    }
                }
                else
                {
                    Debug.Log("Inverted target number is: " + (max_nr - target_obj_seq.CurrentChildIndex).ToString() + " current bubble is: " + currentBubbleIndex.ToString());
                    // Counting down mirrors the index. With five circles max_nr is 4, so the
                    // circle at index 4 fills slot 0 and index 3 fills slot 1.
                    if (max_nr - target_obj_seq.CurrentChildIndex == currentBubbleIndex)
                    {
                        doGoodClick(target);
                    }
                    else
                    {
                        doBadClick(target);
                    }
                }

            }


        }
    }


    private void doBadClick(GameObject target)
    {
        // A life is always removed. The game ends when decreaseLifes returns 0; otherwise the
        // circle is ignored until the next correct click.
        if (lifeHUD.decreaseLifes() == 0)
        {
            Debug.Log("end game bad!");
            die(0);
        }
        else
        {
            Debug.Log("bad click");
            clickedWrong.Add(target.transform);
            this.sManager.Play(this.badFXClip);
        }
    }

    private void doGoodClick(GameObject target)
    {
        this.sManager.Play(this.clickFXClip);
        // Unsubscribing keeps the circle from being clicked again. All clicks stay blocked until
        // its flight to the current slot ends.
        target.GetComponent<MouseEventSystem>().MouseEvent -= circleClick;
        target.transform.DOMove(showingBubbles[currentBubbleIndex].position, timeCalc.calcTime(target.transform.position, showingBubbles[currentBubbleIndex].position)).SetEase(Ease.Linear).OnComplete(goodTweenDone);
        this.canClick = false;
        clickedWrong = new List<Transform>();
    }

    private void goodTweenDone()
    {
        GameObject temp = Instantiate(effectPre);
        temp.transform.position = showingBubbles[currentBubbleIndex].position;
        this.sManager.Play(this.goodFXClip);
        // The slot index advances and clicking resumes until the last slot is filled, which ends
        // the game instead.
        if (currentBubbleIndex < showingBubbles.Length - 1)
        {
            currentBubbleIndex++;
            canClick = true;
        }
        else
        {
            Debug.Log("End game good!");
            die(1);
        }
    }
    /// <summary>
    /// Every slot is dimmed to 0.8 alpha, then the current slot shows at full alpha, each for half
    /// of blinkSpeed. With 0.4 that is 0.2 seconds dim and 0.2 bright. The loop restarts itself and
    /// reads currentBubbleIndex each cycle, so the highlight follows progress.
    /// </summary>
    IEnumerator doBlink()
    {
        foreach (Transform t in this.showingBubbles)
        {
            t.GetComponent<_2dxFX_Color>()._Alpha = 0.8f;
        }
        yield return new WaitForSeconds(blinkSpeed / 2f);
        this.showingBubbles[currentBubbleIndex].GetComponent<_2dxFX_Color>()._Alpha = 1f;
        yield return new WaitForSeconds(blinkSpeed / 2f);
        StartCoroutine(doBlink());
    }

    // Update is called once per frame
    void Update()
    {
    }
}

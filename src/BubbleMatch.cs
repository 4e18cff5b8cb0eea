/*
 * Runs a bubble-merging game. Bubbles spawn along a bottom band on a fixed interval and drift to
 * random, spread-out targets. The player clicks two bubbles with the same child index to send them
 * toward each other. Update watches each registered pair and, halfway through the move, replaces
 * the two with one bubble of the next index at the meeting point. Bubbles at index 3 and 7 are not
 * clickable and are paired automatically; their merge makes a final bubble that flies to the next
 * slot of a top row. The game is lost when a spawn tick finds maxBubbles live bubbles, and won
 * when the ninth final bubble lands.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Visual;
using DG.Tweening;
using EduUtils.Sound;
using EduUtils.Interface;

public class BubbleMatch : MainGameScript
{

    /// <summary>
    /// One pair of bubbles travelling toward each other, with the two move tweens that Update polls
    /// to decide when to merge them.
    /// </summary>
    [Serializable()]
    public struct BubblePair
    {
        public ObjectSequence bubble1, bubble2;
        public Tweener tween1, tween2;
        /// <summary>
        /// Set only for automatic 3-and-7 pairs; a final pair merges into index 8 and flies to the
        /// top row instead of staying in play.
        /// </summary>
        public bool isFinal;
        public BubblePair(ObjectSequence b1, ObjectSequence b2, Tweener t1, Tweener t2)
        {
            this.bubble1 = b1;
            this.bubble2 = b2;
            this.tween1 = t1;
            this.tween2 = t2;
            this.isFinal = false;
        }
    }

    /// <summary>
    /// New bubbles start at a random X within this band, at a fixed Y below the play area.
    /// </summary>
    private const float MIN_START_X = -2.94f;
    private const float MAX_START_X = 1.8f;
    private const float START_Y = -6.32f;

    /// <summary>
    /// Drift targets are sampled uniformly inside this rectangle.
    /// </summary>
    private const float MIN_TARGET_Y = -2.14f;
    private const float MAX_TARGET_Y = 3.9f;
    private const float MIN_TARGET_X = -8.72f;
    private const float MAX_TARGET_X = 8.79f;

    private const float FINAL_SCALE = 0.4f;
    /// <summary>
    /// Must not exceed the length of finalPositions, because currentGoodIndex indexes that array
    /// before it is compared with this count.
    /// </summary>
    private const int BUBBLES_TO_COLLECT = 9;
    public AudioClip bg, goodFX, badFX, clickFX;
    SoundManager sManager;
    SoundClip goodFXClip, badFXClip, clickFXClip;
    SoundClip bgClip;

    private int currentGoodIndex = 0;
    /// <summary>
    /// Top-row slots filled left to right by final bubbles, about 0.69 units apart.
    /// </summary>
    Vector3[] finalPositions = new Vector3[]{new Vector3(-9.21f,4.94f,0),
                                             new Vector3(-8.52f,4.94f,0),
                                             new Vector3(-7.83f,4.94f,0),
                                             new Vector3(-7.14f,4.94f,0),
                                             new Vector3(-6.45f,4.94f,0),
                                             new Vector3(-5.77f,4.94f,0),
                                             new Vector3(-5.08f,4.94f,0),
                                             new Vector3(-4.39f,4.94f,0),
                                             new Vector3(-3.7f,4.94f,0) };

    Randomizer bubbleTypeRandom = new Randomizer(1, 2);

    public GameObject bubblePrefab;

    public GameObject ZappPrefab;
    public float addBubbleInterval = 3f;
    public float bubbleSpeed = 5f;
    /// <summary>
    /// Smallest allowed distance between a candidate drift target and any live bubble's recorded
    /// destination.
    /// </summary>
    public float minDistanceBetween2 = 0.4f;
    public int maxBubbles = 25;

    /// <summary>
    /// Selection slots for the click pairing; slot 0 is filled first, and filling slot 1 triggers
    /// doCheck.
    /// </summary>
    private ObjectSequence[] selectedBubbles = new ObjectSequence[2];

    private bool canClick = true;
    private TimeCalculator timeCalc = new TimeCalculator(5f, 2f);

    /// <summary>
    /// Pairs whose bubbles are currently moving toward each other; entries are removed after their
    /// merge in Update.
    /// </summary>
    public List<BubblePair> pairsToCheck = new List<BubblePair>();
    /// <summary>
    /// Live bubbles that still count toward maxBubbles and block nearby drift targets. Bubbles
    /// leave this list as soon as they are paired, not when they are destroyed.
    /// </summary>
    public List<Bubble> bubbles = new List<Bubble>();
    private bool hardMode = false;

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

        // The first bubble appears immediately, then one every addBubbleInterval seconds until
        // CancelInvoke.
        InvokeRepeating("addBubble", 0f, addBubbleInterval);
    }

    void addBubble()
    {
        // Losing path: tweens stop, every bubble loses its click handler so nothing more can be
        // selected, spawning stops, and die receives 0, while the winning path in checkLast passes
        // 1.
        if (bubbles.Count >= maxBubbles)
        {
            DOTween.KillAll();
            Debug.Log("End game bad!");
            foreach(Bubble b in bubbles){
                if (b.GetComponent<MouseEventSystem>() != null)
                    Destroy(b.GetComponent<MouseEventSystem>());
            }
            CancelInvoke();
            die(0);
            return;
        }
        GameObject newBubble = Instantiate(bubblePrefab);
        newBubble.name = "bubble" + bubbles.Count.ToString();
        Vector3 currentPosition = new Vector3(UnityEngine.Random.Range(MIN_START_X, MAX_START_X), START_Y);
        // Two independent draws pick the start index. With draws of 1 or 2, the first gives 0 or 1
        // and a second draw of 2 adds 4, so a bubble starts at 0, 1, 4 or 5. For example, draws 2
        // then 2 give index 5.
        uint index = (uint)(bubbleTypeRandom.getRandom(true) - 1);
        if (bubbleTypeRandom.getRandom(true) == 2)
            index += 4;
        newBubble.GetComponent<ObjectSequence>().CurrentChildIndex = index;
        newBubble.transform.position = currentPosition;
        moveBubble(newBubble);
        // The shake runs on the visible child rather than the root, so it does not conflict with
        // the DOMove on the root transform.
        newBubble.GetComponent<ObjectSequence>().CurrentChild.transform.DOShakePosition(10f, new Vector3(0.1f, 0f), 1, 90, false, true).SetEase(Ease.Linear).SetLoops(-1);

        newBubble.AddComponent<MouseEventSystem>().MouseEvent += bubbleClick;
        // The bubble is added after moveBubble, so its own destination is not among those checked
        // against while choosing its target.
        bubbles.Add(newBubble.GetComponent<Bubble>());

    }

    /// <summary>
    /// Picks a drift target away from every other bubble's destination, records it on the Bubble
    /// component, and tweens there. The duration comes from a local calculator built from
    /// bubbleSpeed, separate from the field used for pair moves.
    /// </summary>
    void moveBubble(GameObject bubble)
    {
        TimeCalculator timeCalc = new TimeCalculator(10, bubbleSpeed);
        Vector3 targetPosition = Vector3.zero;
        bool shouldMove = false;
        int k = 0;
        // Rejection sampling: random points are drawn until shouldMove reports no existing
        // destination closer than minDistanceBetween2.
        while (!shouldMove)
        {
            k++;
            targetPosition = new Vector3(UnityEngine.Random.Range(MIN_TARGET_X, MAX_TARGET_X), UnityEngine.Random.Range(MIN_TARGET_Y, MAX_TARGET_Y));
            shouldMove = !this.shouldMove(targetPosition);
        }
        bubble.GetComponent<Bubble>().destionation = targetPosition;
        bubble.transform.DOMove(targetPosition, timeCalc.calcTime(bubble.transform.position, targetPosition));
    }

    /// <summary>
    /// Returns true when some live bubble's recorded destination lies within minDistanceBetween2 of
    /// the point. Only destinations are compared, not current positions.
    /// </summary>
    bool shouldMove(Vector3 targetPosition)
    {
        foreach (Bubble b in bubbles)
        {
            if (Vector3.Distance(b.destionation, targetPosition) < minDistanceBetween2)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Handles only mouse-down, and only while canClick. The click sound plays for every accepted
    /// press.
    /// </summary>
    void bubbleClick(GameObject myTarget, MouseEventType type)
    {

        if (type == MouseEventType.DOWN)
        {
            if (canClick)
            {
                ObjectSequence curBubbleSeq = myTarget.GetComponent<ObjectSequence>();

                _2dxFX_Outline curOutline = curBubbleSeq.CurrentChild.GetComponent<_2dxFX_Outline>();
                this.sManager.Play(this.clickFXClip);
                // An outline on the visible child marks a selected bubble. With none present, the
                // bubble is selected in green and fills slot 0, or slot 1 and runs the check.
                if (curOutline == null)
                {
                    curOutline = curBubbleSeq.CurrentChild.AddComponent<_2dxFX_Outline>();
                    curOutline._ColorX = Color.green;
                    if (selectedBubbles[0] == null)
                    {
                        selectedBubbles[0] = curBubbleSeq;
                    }
                    else
                    {
                        selectedBubbles[1] = curBubbleSeq;
                        this.doCheck();
                    }
                }
                else
                {
                    // Clicking an outlined bubble deselects it by removing the outline and
                    // clearing slot 0.
                    selectedBubbles[0] = null;
                    Destroy(curOutline);
                }
            }
        }
    }

    /// <summary>
    /// Compares the two selected bubbles. Either way both outlines are removed and the selection is
    /// reset.
    /// </summary>
    private void doCheck()
    {
        ObjectSequence bub1 = selectedBubbles[0], bub2 = selectedBubbles[1];

        Destroy(bub1.CurrentChild.GetComponent<_2dxFX_Outline>());
        Destroy(bub2.CurrentChild.GetComponent<_2dxFX_Outline>());
        canClick = false;




        // A match requires equal child indices, so a merge always joins two bubbles of the same
        // kind.
        if (bub1.CurrentChildIndex == bub2.CurrentChildIndex)
        {
            // With handlers removed, the paired bubbles can no longer be clicked while they
            // travel.
            Destroy(bub1.gameObject.GetComponent<MouseEventSystem>());
            Destroy(bub2.gameObject.GetComponent<MouseEventSystem>());
            Vector3 pos1, pos2;
            // Sorting order 1 draws the moving pair above other bubbles.
            bub1.CurrentChild.GetComponent<SpriteRenderer>().sortingOrder = 1;
            bub2.CurrentChild.GetComponent<SpriteRenderer>().sortingOrder = 1;
            pos1 = bub1.gameObject.transform.position;
            pos2 = bub2.gameObject.transform.position;

            // Killing the drift and shake tweens on the root lets the new DOMove start without a
            // competing tween.
            bub1.transform.DOKill();
            bub2.transform.DOKill();


            // Paired bubbles stop counting toward maxBubbles and stop blocking drift targets right
            // away.
            bubbles.Remove(bub1.GetComponent<Bubble>());
            bubbles.Remove(bub2.GetComponent<Bubble>());
            // Both bubbles share one duration and swap positions linearly, so they meet at the
            // midpoint exactly halfway through.
            float timeToCalc = timeCalc.calcTime(pos1, pos2);
            Tweener m1 = bub1.gameObject.transform.DOMove(pos2, timeToCalc).SetEase(Ease.Linear);
            Tweener m2 = bub2.gameObject.transform.DOMove(pos1, timeToCalc).SetEase(Ease.Linear);


            pairsToCheck.Add(new BubblePair(bub1, bub2, m1, m2));
            canClick = true;
        }
        else
        {
            canClick = true;
            Debug.Log("bad click");
            this.sManager.Play(this.badFXClip);
        }
        // A fresh array clears both slots so the next click starts a new selection.
        selectedBubbles = new ObjectSequence[2];
    }


    // Update is called once per frame
    void Update()
    {


        if (!hardMode)
        {
            // Either Ctrl+H or a four-finger touch switches to hard mode once. The spawn timer is
            // restarted so the 1.2-second interval takes effect at once.
            if ((Input.GetKey(KeyCode.LeftControl) && Input.GetKey(KeyCode.H)) || Input.touchCount == 4)
            {
                hardMode = true;
                addBubbleInterval = 1.2f;
                CancelInvoke("addBubble");
                InvokeRepeating("addBubble", 0f, addBubbleInterval);
            }
        }

        // Scans live bubbles for index 3 and 7, which are never clickable, and pairs the first 3
        // found with a following 7, or the reverse. A second bubble of the same index as the held
        // one is skipped, and the held one waits for a partner.
        ObjectSequence bub1 = null, bub2 = null;
        List<Bubble> bubblesToRemove = new List<Bubble>();
        foreach (Bubble b in bubbles)
        {
            ObjectSequence bSeq = b.gameObject.GetComponent<ObjectSequence>();
            uint index = bSeq.CurrentChildIndex;
            if (index == 3 || index == 7)
            {
                if (bub1 == null)
                {
                    bub1 = bSeq;
                    continue;
                }
                else
                {
                    // A matched 3-and-7 pair moves together like a clicked pair but is flagged
                    // final. Both are queued for removal because the list cannot change during the
                    // foreach.
                    if ((bub1.CurrentChildIndex == 3 && bSeq.CurrentChildIndex == 7) ||
                        (bub1.CurrentChildIndex == 7 && bSeq.CurrentChildIndex == 3))
                    {
                        bub2 = bSeq;
                        Vector3 pos1, pos2;
                        pos1 = bub1.gameObject.transform.position;
                        pos2 = bub2.gameObject.transform.position;
                        float timeToCalc = timeCalc.calcTime(pos1, pos2);
                        Tweener m1 = bub1.gameObject.transform.DOMove(pos2, timeToCalc).SetEase(Ease.Linear);
                        Tweener m2 = bub2.gameObject.transform.DOMove(pos1, timeToCalc).SetEase(Ease.Linear);
                        BubblePair pair = new BubblePair(bub1, bub2, m1, m2)
                        {
                            isFinal = true
                        };
                        pairsToCheck.Add(pair);
                        bubblesToRemove.Add(bub1.GetComponent<Bubble>());
                        bubblesToRemove.Add(b);
                        // Clearing the held bubble lets later bubbles in the same scan form
                        // another pair.
                        bub1 = null;
                        bub2 = null;
                        continue;
                    }
                }
            }

        }

        foreach (Bubble b in bubblesToRemove)
        {
            bubbles.Remove(b);
        }

        // Merges pairs that have reached halfway. Removals are collected and applied after the
        // loop, because pairsToCheck cannot change while it is being enumerated.
        List<BubblePair> pairsToRemove = new List<BubblePair>();
        foreach (BubblePair pair in pairsToCheck)
        {
            // Once nine final bubbles are placed, no more pairs merge.
            if (currentGoodIndex == BUBBLES_TO_COLLECT) break;
            // Halfway is measured against tween1's duration for both tweens. The bubbles meet at
            // that moment, and bubble1's current position becomes the merge point.
            if (pair.tween1.Elapsed() >= pair.tween1.Duration() / 2 || pair.tween2.Elapsed() >= (pair.tween1.Duration() / 2))
            {
                Vector3 point = pair.bubble1.gameObject.transform.position;
                Debug.Log(pair.isFinal);
                uint index;
                // A normal merge raises the index by one: 0 and 0 give 1, 1 and 1 give 2, 2 and 2
                // give 3. On the other track 4 gives 5, 5 gives 6, and 6 gives 7. A final pair
                // always gives 8.
                if (!pair.isFinal)
                {
                    index = pair.bubble1.CurrentChildIndex + 1;
                }
                else
                {
                    index = 8;
                }
                pair.bubble1.transform.DOKill();
                pair.bubble2.transform.DOKill();
                pair.bubble1.gameObject.transform.DOKill();
                pair.bubble2.gameObject.transform.DOKill();
                bubbles.Remove(pair.bubble2.GetComponent<Bubble>());
                bubbles.Remove(pair.bubble1.GetComponent<Bubble>());
                pairsToRemove.Add(pair);
                Instantiate(ZappPrefab, point, new Quaternion());
                Debug.Log("Should unite 2 bubbles");
                GameObject newBubble = Instantiate(bubblePrefab);

                newBubble.name = "bubble" + bubbles.Count.ToString();
                newBubble.GetComponent<ObjectSequence>().CurrentChildIndex = index;
                newBubble.transform.position = point;
                // Normal merges stay in play with a shake. The new bubble stays at the merge point
                // unless another destination is too close, in which case it drifts to a fresh
                // target.
                if (!pair.isFinal)
                {
                    newBubble.GetComponent<ObjectSequence>().CurrentChild.transform.DOShakePosition(10f, new Vector3(0.1f, 0f), 1, 90, false, true).SetEase(Ease.Linear).SetLoops(-1);
                    if (shouldMove(point))
                    {
                        moveBubble(newBubble);
                    }
                    else
                        newBubble.GetComponent<Bubble>().destionation = point;
                    // Index 3 and 7 results get no click handler, so Update pairs them
                    // automatically.
                    if (index != 3 && index != 7)
                        newBubble.AddComponent<MouseEventSystem>().MouseEvent += bubbleClick;
                    bubbles.Add(newBubble.GetComponent<Bubble>());
                }
                else
                {
                    // A final bubble flies to the next free top-row slot while shrinking to
                    // FINAL_SCALE. checkLast runs when it arrives.
                    float toCalc = timeCalc.calcTime(pair.bubble1.transform.position, finalPositions[currentGoodIndex]);
                    newBubble.transform.DOMove(finalPositions[currentGoodIndex], toCalc).OnComplete(checkLast);
                    newBubble.transform.DOScale(FINAL_SCALE, toCalc);
                    currentGoodIndex++;
                    Debug.Log("final!");
                    // On the ninth final bubble, everything else stops and click handlers are
                    // stripped. DOTween.KillAll also kills the two tweens just started, so they
                    // are issued again toward the same slot.
                    if (currentGoodIndex == BUBBLES_TO_COLLECT)
                    {
                        DOTween.KillAll();
                        CancelInvoke();
                        newBubble.transform.DOMove(finalPositions[currentGoodIndex - 1], toCalc).OnComplete(checkLast);
                        newBubble.transform.DOScale(FINAL_SCALE, toCalc);
                        foreach (Bubble b in bubbles)
                        {
                            if (b.GetComponent<MouseEventSystem>() != null)
                                Destroy(b.GetComponent<MouseEventSystem>());
                        }

                    }
                }

            }
        }

        // Each merged pair's bubbles are destroyed here, and the good sound plays once per pair.
        foreach (BubblePair pair in pairsToRemove)
        {
            Destroy(pair.bubble1.gameObject);
            Destroy(pair.bubble2.gameObject);
            this.sManager.Play(this.goodFXClip);
            pairsToCheck.Remove(pair);
        }

    }

    /// <summary>
    /// Called when a final bubble lands; only the landing that completes the ninth slot ends the
    /// game.
    /// </summary>
    void checkLast()
    {
        if (currentGoodIndex == BUBBLES_TO_COLLECT)
        {
            Debug.Log("End game good!");
            die(1);
        }
    }
}

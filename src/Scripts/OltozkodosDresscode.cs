/*
 * Runs a three-round matching game on three scrolling rows of five items. Start registers sounds,
 * subscribes the zones' mouse events, records each item's start position and calls goGame. goGame
 * resets the rows and gives every row the same five shuffled faces, three drawn from helyesFrk and
 * two from nemHelyesFrk. A DOWN press on zone r0, r1 or r2 stops or restarts its row, and check,
 * called from the collider script, scores a stopped item touching the row's inner collider as good
 * when its sequence index is below 6, otherwise taking a life. Three good hits finish a round
 * through reloadGame, and the third round ends with success.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using UnityEngine;

public class MainDressCode : MainGameScript
{
    /// <summary>
    /// The three rows; ArrayUtils.randomize shuffles each in place every round, so index i is a
    /// slot, not a fixed scene object.
    /// </summary>
    public GameObject[] sor1 = new GameObject[5];
    public GameObject[] sor2 = new GameObject[5];
    public GameObject[] sor3 = new GameObject[5];
    /// <summary>
    /// Zones matched by name r0, r1, r2 to rows 1, 2 and 3; their ObjectSequence shows 0 when idle,
    /// 1 after a good hit and 2 after a bad one.
    /// </summary>
    public GameObject[] zone = new GameObject[3];
    /// <summary>
    /// check counts an item only when its BoxCollider2D touches the inner collider of its row.
    /// </summary>
    public Collider2D innerCollider1, innerCollider2, innerCollider3;
    public GameObject effectPre, kosar;

    public AudioClip bg;
    public AudioClip goodFX;
    public AudioClip badFX;
    public AudioClip clickFX;

    public LifeHUD lifeHUD;
    /// <summary>
    /// Per-row toggle: 0 while the row scrolls, 1 while it is stopped.
    /// </summary>
    int clickCount1, clickCount2, clickCount3;
    private Randomizer helyesFrk, nemHelyesFrk;
    int joFr, rosszFr;
    /// <summary>
    /// Zones already scored with a good item this round; stopTheLine and check ignore them until
    /// goGame makes a new list.
    /// </summary>
    private List<GameObject> clickedAlready;
    /// <summary>
    /// countTheGood counts good hits in the current round; rounds counts finished rounds, and 3
    /// ends the game.
    /// </summary>
    private int countTheGood, rounds;
    /// <summary>
    /// Each row keeps only the y of its last item, since Start overwrites it each iteration.
    /// </summary>
    float posY1, posY2, posY3;
    private List<int> frk;
    private List<float> posX1 = new List<float>();
    private List<float> posX2 = new List<float>();
    private List<float> posX3 = new List<float>();
    /// <summary>
    /// Item that scored in each row this round; reloadGame moves them to kosar's height.
    /// </summary>
    private GameObject cur1, cur2, cur3;
    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;
    private SoundClip bgClip;
    private SoundClip clickFXClip;
    /// <summary>
    /// False after the final round so no more zone clicks are handled.
    /// </summary>
    private bool canClick;
	
	void Start()
	{
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        bgClip = sManager.addSound(bg, "BACKGROUND");
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        clickFXClip = sManager.addSound(clickFX, "SFX");
        sManager.getLayerByName("BACKGROUND").Volume = 0.126f;

        sManager.Play(bgClip).loop = true;

        for (int i = 0; i < zone.Length; i++)
        {
            zone[i].AddComponent<MouseEventSystem>().MouseEvent += stopTheLine;
        }
        // Positions are recorded once, before any shuffle; later rounds put whichever object now
        // sits at index i into slot i. sor1.Length bounds all three rows, so they must be the same
        // length.
        for (int j = 0; j < sor1.Length; j++)
        {
            posX1.Add(sor1[j].gameObject.transform.position.x);
            posY1 = sor1[j].gameObject.transform.position.y;
            posX2.Add(sor2[j].gameObject.transform.position.x);
            posY2 = sor2[j].gameObject.transform.position.y;
            posX3.Add(sor3[j].gameObject.transform.position.x);
            posY3 = sor3[j].gameObject.transform.position.y;
        }
		goGame();
	}
	
	void goGame()
	{
        frk = new List<int>();
        helyesFrk = new Randomizer(0, 5);
        nemHelyesFrk = new Randomizer(6, 10);
        // Rewinds the effect path and holds it at the start until reloadGame plays it.
        effectPre.GetComponent<DOTweenPath>().DORestart();
        effectPre.GetComponent<DOTweenPath>().DOPause();
        for (int i = 0; i < sor1.Length; i++)
        {
            sor1[i].gameObject.SetActive(true);
            sor1[i].gameObject.transform.position = new Vector3(posX1[i],posY1);
            sor1[i].GetComponent<dressTween>().canMove = true;
            sor2[i].gameObject.SetActive(true);
            sor2[i].gameObject.transform.position = new Vector3(posX2[i],posY2);
            sor2[i].GetComponent<dressTween>().canMove = true;
            sor3[i].gameObject.SetActive(true);
            sor3[i].gameObject.transform.position = new Vector3(posX3[i], posY3);
            sor3[i].GetComponent<dressTween>().canMove = true;
        }
        for (int i = 0; i < zone.Length; i++)
        {
            zone[i].GetComponent<ObjectSequence>().CurrentChildIndex = 0;
        }
        // Entries 0-2 come from helyesFrk and 3-4 from nemHelyesFrk before the shuffle below mixes
        // them.
        for (int i = 0; i < 5; i++)
        {
            if (i < 3)
            {
                joFr = helyesFrk.getRandom();
                frk.Add(joFr);
            }
            else
            {
                rosszFr = nemHelyesFrk.getRandom();
                frk.Add(rosszFr);
            }
        }
        ArrayUtils.randomizeList<int>(ref frk);
        ArrayUtils.randomize<GameObject>(ref sor1);
        ArrayUtils.randomize<GameObject>(ref sor2);
        ArrayUtils.randomize<GameObject>(ref sor3);
        // The same frk[i] goes to index i of every row after each row was shuffled on its own, so
        // every row holds the same five faces in a different order on screen; if frk is
        // [7,2,4,9,1], sor1[0], sor2[0] and sor3[0] all show child 7. This loop and the next do
        // the same thing.
        for (int i = 0; i < 3; i++)
        {
            sor1[i].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)frk[i];
            sor2[i].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)frk[i];
            sor3[i].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)frk[i];
        }
        for (int i = 3; i < 5; i++)
        {
            sor1[i].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)frk[i];
            sor2[i].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)frk[i];
            sor3[i].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)frk[i];
        }
        // A fresh list unlocks all three zones for the new round.
        clickedAlready = new List<GameObject>();
        canClick = true;
    }
    
    /// <summary>
    /// Already scored zones and any press after the last round are ignored, and only DOWN does
    /// anything beyond that.
    /// </summary>
    private void stopTheLine(GameObject target, MouseEventType type)
    {
        if (clickedAlready.Contains(target.gameObject) || !canClick)
        {
            return;
        }
        else
        {
            if (type == MouseEventType.DOWN)
            {
                sManager.Play(clickFXClip);
                if (target.name == "r0")
                {
                    // First press stops every item in row 1 and makes the zone collider a trigger;
                    // the next press restarts the row, clears the trigger and resets the zone face
                    // to 0, so a bad mark can be cleared and the row tried again.
                    if (clickCount1 == 0)
                    {
                        for (int i = 0; i < sor1.Length; i++)
                        {
                            sor1[i].GetComponent<dressTween>().canMove = false;
                        }
                        zone[0].GetComponent<BoxCollider2D>().isTrigger = true;
                        clickCount1++;
                    }
                    else
                    {
                        for (int i = 0; i < sor1.Length; i++)
                        {
                            sor1[i].GetComponent<dressTween>().canMove = true;
                        }
                        zone[0].GetComponent<BoxCollider2D>().isTrigger = false;
                        zone[0].GetComponent<ObjectSequence>().CurrentChildIndex = 0;
                        clickCount1--;
                    }
                }
                else if (target.name == "r1")
                {
                    if (clickCount2 == 0)
                    {
                        for (int i = 0; i < sor2.Length; i++)
                        {
                            sor2[i].GetComponent<dressTween>().canMove = false;
                        }
                        zone[1].GetComponent<BoxCollider2D>().isTrigger = true;
                        clickCount2++;
                    }
                    else
                    {
                        for (int i = 0; i < sor2.Length; i++)
                        {
                            sor2[i].GetComponent<dressTween>().canMove = true;
                        }
                        zone[1].GetComponent<BoxCollider2D>().isTrigger = false;
                        zone[1].GetComponent<ObjectSequence>().CurrentChildIndex = 0;
                        clickCount2--;
                    }
                }
                else if (target.name == "r2")
                {
                    if (clickCount3 == 0)
                    {
                        for (int i = 0; i < sor3.Length; i++)
                        {
                            sor3[i].GetComponent<dressTween>().canMove = false;
                        }
                        zone[2].GetComponent<BoxCollider2D>().isTrigger = true;
                        clickCount3++;
                    }
                    else
                    {
                        for (int i = 0; i < sor3.Length; i++)
                        {
                            sor3[i].GetComponent<dressTween>().canMove = true;
                        }
                        zone[2].GetComponent<BoxCollider2D>().isTrigger = false;
                        zone[2].GetComponent<ObjectSequence>().CurrentChildIndex = 0;
                        clickCount3--;
                    }
                }
                else
                {
                    // Reached only for a zone not named r0-r2: restarts all rows and clears every
                    // zone trigger, leaving the click counters unchanged.
                    for (int i = 0; i < sor1.Length; i++)
                    {
                        sor1[i].GetComponent<dressTween>().canMove = true;
                    }
                    for (int i = 0; i < sor2.Length; i++)
                    {
                        sor2[i].GetComponent<dressTween>().canMove = true;
                    }
                    for (int i = 0; i < sor3.Length; i++)
                    {
                        sor3[i].GetComponent<dressTween>().canMove = true;
                    }
                    for (int i = 0; i < zone.Length; i++)
                    {
                        zone[i].GetComponent<BoxCollider2D>().isTrigger = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Scans the rows in turn, so one call can score up to three rows. For each row not yet scored,
    /// a stopped item touching the row's inner collider is good when its ObjectSequence index is
    /// below 6, otherwise bad.
    /// </summary>
    public void check()
    {
        for (int i = 0; i < sor1.Length; i++)
        {
            if (!sor1[i].GetComponent<dressTween>().canMove && !clickedAlready.Contains(zone[0].gameObject))
            {
                if (sor1[i].GetComponent<BoxCollider2D>().IsTouching(innerCollider1))
                {
                    if (sor1[i].GetComponent<ObjectSequence>().CurrentChildIndex < 6)
                    {
                        // Locking the zone stops later check calls from scoring this row again
                        // while the item stays in place; rows 2 and 3 add it after reloadGame
                        // instead, which still happens before the next call.
                        clickedAlready.Add(zone[0].gameObject);
                        Debug.Log("ok");
                        sManager.Play(goodFXClip);
                        cur1 = sor1[i];
                        countTheGood++;
                        // Each zone scores once per round, so the third good hit means one item
                        // from every row, and cur1, cur2 and cur3 are all set for reloadGame.
                        if (countTheGood == 3)
                        {
                            Debug.Log("new round");
                            reloadGame();
                        }
                        zone[0].GetComponent<ObjectSequence>().CurrentChildIndex = 1;
                    }
                    else if (zone[0].GetComponent<ObjectSequence>().CurrentChildIndex != 2)
                    {
                        // Reached only when the zone is not already showing face 2, so a bad item
                        // resting in place costs one life, not one per physics step; decreaseLifes
                        // returning 0 ends the game with failure.
                        if (lifeHUD.decreaseLifes() == 0)
                        {
                            Debug.Log("end game bad!");
                            die((int)GameState.FAIL);
                        }
                        else
                        {
                            Debug.Log("bad click");
                            sManager.Play(badFXClip);
                        }
                        zone[0].GetComponent<ObjectSequence>().CurrentChildIndex = 2;
                    }
                }
            }
        }
        for (int i = 0; i < sor2.Length; i++)
        {
            if (!sor2[i].GetComponent<dressTween>().canMove && !clickedAlready.Contains(zone[1].gameObject))
            {
                if (sor2[i].GetComponent<BoxCollider2D>().IsTouching(innerCollider2))
                {
                    if (sor2[i].GetComponent<ObjectSequence>().CurrentChildIndex < 6)
                    {
                        Debug.Log("ok");
                        sManager.Play(goodFXClip);
                        cur2 = sor2[i];
                        countTheGood++;
                        if (countTheGood == 3)
                        {
                            Debug.Log("new round");
                            reloadGame();
                        }
                        clickedAlready.Add(zone[1].gameObject);
                        zone[1].GetComponent<ObjectSequence>().CurrentChildIndex = 1;
                    }
                    else if (zone[1].GetComponent<ObjectSequence>().CurrentChildIndex != 2)
                    {
                        if (lifeHUD.decreaseLifes() == 0)
                        {
                            Debug.Log("end game bad!");
                            die((int)GameState.FAIL);
                        }
                        else
                        {
                            Debug.Log("bad click");
                            sManager.Play(badFXClip);
                        }
                        zone[1].GetComponent<ObjectSequence>().CurrentChildIndex = 2;
                    }
                }
            }
        }
        for (int i = 0; i < sor3.Length; i++)
        {
            if (!sor3[i].GetComponent<dressTween>().canMove && !clickedAlready.Contains(zone[2].gameObject))
            {
                if (sor3[i].GetComponent<BoxCollider2D>().IsTouching(innerCollider3))
                {
                    if (sor3[i].GetComponent<ObjectSequence>().CurrentChildIndex < 6)
                    {
                        Debug.Log("ok");
                        sManager.Play(goodFXClip);
                        cur3 = sor3[i];
                        countTheGood++;
                        if (countTheGood == 3)
                        {
                            Debug.Log("new round");
                            reloadGame();
                        }
                        clickedAlready.Add(zone[2].gameObject);
                        zone[2].GetComponent<ObjectSequence>().CurrentChildIndex = 1;
                    }
                    else if (zone[2].GetComponent<ObjectSequence>().CurrentChildIndex != 2)
                    {
                        if (lifeHUD.decreaseLifes() == 0)
                        {
                            Debug.Log("end game bad!");
                            die((int)GameState.FAIL);
                        }
                        else
                        {
                            Debug.Log("bad click");
                            sManager.Play(badFXClip);
                        }
                        zone[2].GetComponent<ObjectSequence>().CurrentChildIndex = 2;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Plays the effect path and particles and moves each scored item vertically to kosar's y over
    /// 0.7, 0.5 and 0.3 seconds, each tween calling puff when done.
    /// </summary>
    void reloadGame()
    {
        effectPre.GetComponent<DOTweenPath>().DOPlay();
        effectPre.GetComponent<ParticleSystem>().Play();
        cur1.transform.DOMove(new Vector3(cur1.transform.position.x, kosar.transform.position.y), 0.7f).OnComplete(puff);
        cur2.transform.DOMove(new Vector3(cur2.transform.position.x, kosar.transform.position.y), 0.5f).OnComplete(puff);
        cur3.transform.DOMove(new Vector3(cur3.transform.position.x, kosar.transform.position.y), 0.3f).OnComplete(puff);
        rounds++;
        // After the third round win runs 1.5 s later and clicks stop; otherwise counters reset and
        // goGame starts the next round after 4 s. Invoke finds methods by name, so renaming win or
        // goGame breaks these calls.
        if (rounds == 3)
        {
            Debug.Log("END GAME!!!");
            Invoke("win",1.5f);
            canClick = false;
        }
        else
        { 
        countTheGood = 0;
        clickCount1 = 0;
        clickCount2 = 0;
        clickCount3 = 0;
        joFr = 0;
        rosszFr = 0;
        Invoke("goGame", 4f);
        }
    }

    /// <summary>
    /// Separate method so Invoke can delay the success result.
    /// </summary>
    void win()
    {
        die((int)GameState.SUCCESS);
    }

    /// <summary>
    /// Hides all three scored items; it runs on every tween completion.
    /// </summary>
    void puff()
    {
        cur1.gameObject.SetActive(false);
        cur2.gameObject.SetActive(false);
        cur3.gameObject.SetActive(false);
    }
}

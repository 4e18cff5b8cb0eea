/*
 * Runs a six-level pattern game: Start wires the sounds, the shape click handlers and the bar
 * start height, then doGame enables only the current level's opener on the level-select screen.
 * Clicking that opener flashes a white overlay whose completion runs changeBg, which hides the
 * selection screen and drops the first bars to random depths that form a repeating pattern.
 * formaCheck compares each clicked shape with the next value of that pattern and drops the next
 * bar. After the last bar, showWinLevel flashes again into goBack, which reveals the prize, raises
 * counter and either calls doGame again or ends the game. counter, curr, mostani and curNrArr are
 * the state this cycle shares.
 */
using UnityEngine;
using System.Collections.Generic;
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using DG.Tweening;



public class Mainc4g1 : MainGameScript
{

    /// <summary>
    /// Index i of the 6-element arrays belongs to level i; formak and barak hold the 8 shapes and
    /// bars.
    /// </summary>
    public SpriteRenderer[] lvlOpener = new SpriteRenderer[6];
    public SpriteRenderer[] locks = new SpriteRenderer[6];
    public SpriteRenderer whiteBg;
    public GameObject[] winPic = new GameObject[6];
    public GameObject[] formak = new GameObject[8];
    public Transform[] barak = new Transform[8];
    public Transform[] shadow = new Transform[6];

    //SoundFX
    public AudioClip bg;
    public AudioClip goodFX;
    public AudioClip badFX;
    public AudioClip prizeFX;
    public AudioClip clickFX;

    //LifeHUD
    public LifeHUD lifeHUD;

    /// <summary>
    /// Index of the level being played, which is also the number of levels won; reaching 6 ends the
    /// game.
    /// </summary>
    private int counter;
    /// <summary>
    /// Random drop values of the current round's pattern; changeBg appends to it and goBack clears
    /// it.
    /// </summary>
    private List<float> curNrArr = new List<float>();
    /// <summary>
    /// World y of bar 0 at start; every bar is reset to it and all drops are measured down from it.
    /// </summary>
    private float firstPos;
    private float currentNr;
    /// <summary>
    /// Index into curNrArr of the value the next correct click must match; it starts at 1 because
    /// the first free bar follows a bar that repeats curNrArr[0].
    /// </summary>
    private int curr = 1;
    /// <summary>
    /// Correct clicks in this round, also the offset of the next bar to move after the preset ones.
    /// </summary>
    private int mostani;
    /// <summary>
    /// Blocks shape clicks until the bars have dropped, and again once a round is won.
    /// </summary>
    private bool canClick;
    /// <summary>
    /// Set false once all six levels are won, so no opener can start another round.
    /// </summary>
    private bool stageCanClick = true;
    /// <summary>
    /// Level openers already used; a second press on the same opener is ignored.
    /// </summary>
    private List<GameObject> clickedAlready = new List<GameObject>();


    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;
    private SoundClip prizeFXClip;
    private SoundClip clickFXClip;
    private SoundClip bgClip;


    // Use this for initialization
    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        bgClip = sManager.addSound(bg, "BACKGROUND");
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        prizeFXClip = sManager.addSound(prizeFX, "SFX");
        clickFXClip = sManager.addSound(clickFX, "SFX");
        sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
        sManager.Play(bgClip).loop = true;

        for (int i = 0; i < 6; i++)
        {
            winPic[i].SetActive(false);
        }

        for (int i = 0; i < 8; i++)
        {
            // Every shape reports to formaCheck; clicks before the bars settle are filtered there
            // by canClick.
            formak[i].gameObject.AddComponent<MouseEventSystem>().MouseEvent += new GenericMouseEvent<GameObject>.MouseDelegate(formaCheck);
        }

        firstPos = barak[0].gameObject.GetComponent<Transform>().position.y;

        canClick = false;

        doGame();
    }

    private void clickCheck(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.DOWN)
        {
            // Only the current level's opener has this handler, and clickedAlready stops a double
            // press from starting the round twice.
            if (!stageCanClick || clickedAlready.Contains(target.gameObject)) { return; }
            clickedAlready.Add(target.gameObject);
            sManager.Play(clickFXClip);
            whiteBg.gameObject.SetActive(true);
            // changeBg runs when the fade-in ends, while the second tween fades back out after the
            // same 0.7 s delay, so the screen changes while the overlay is at its whitest.
            whiteBg.DOFade(1.5f, 0.7f).OnComplete(changeBg);
            whiteBg.DOFade(0f, 0.7f).SetDelay(0.7f);
        }
    }
    private void doGame()
    {
        // Levels after counter stay shaded; only level counter loses its shadow and gets a click
        // handler, so each opener is wired once as counter advances.
        for (int i = counter; i < 6; i++)
        {
            if (i != counter)
            {
                shadow[i].gameObject.SetActive(true);
            }
            else
            {
                shadow[i].gameObject.SetActive(false);
                lvlOpener[i].gameObject.AddComponent<MouseEventSystem>().MouseEvent += new GenericMouseEvent<GameObject>.MouseDelegate(clickCheck);
            }
        }

        // Hides the locks of levels already won.
        if (counter > 0)
        {
            for (int i = 0; i < counter; i++)
            {
                locks[i].gameObject.SetActive(false);
            }
        }
    }
    private void changeBg()
    {

        for (int i = 0; i < 6; i++)
        {
            shadow[i].gameObject.SetActive(false);
            lvlOpener[i].gameObject.SetActive(false);
            locks[i].gameObject.SetActive(false);
            winPic[i].SetActive(false);
        }

        for (int i = 0; i < 8; i++)
        {
            // Resets each bar's y to firstPos before the new drops; x is kept.
            barak[i].gameObject.transform.position = new Vector3(barak[i].gameObject.transform.position.x, firstPos);
        }

        // One Randomizer draws every pattern value of this round; each value v drops a bar by v *
        // 1.48 units, e.g. 3 gives firstPos - 4.44.
        Randomizer r = new Randomizer(1, 8);
        // Levels 0 to 2 use two values: bars 0 and 1 get fresh values A and B and bar 2 repeats A,
        // each drop taking 1 s and starting 1 s after the previous one.
        if (counter == 0 || counter == 1 || counter == 2)
        {
            for (int i = 0; i < 3; i++)
            {
                if (i < 2)
                {
                    currentNr = r.getRandom();
                    barak[i].DOMoveY(firstPos - currentNr * 1.48f, 1).SetDelay(1 * i);
                    curNrArr.Add(currentNr);
                }
                else
                {
                    barak[i].DOMoveY(firstPos - curNrArr[0] * 1.48f, 1).SetDelay(1 * i);
                }
            }
            // Invoke finds legoKatt by name, so renaming that method stops clicks from ever being
            // enabled; 2 s is when the third bar starts dropping.
            Invoke("legoKatt", 2f);

        }
        else
        {
            // Levels 3 to 5 use three values A, B, C on bars 0 to 2, with bar 3 repeating A and
            // clicks enabled after 3 s.
            for (int i = 0; i < 4; i++)
            {
                if (i < 3)
                {
                    currentNr = r.getRandom();
                    barak[i].DOMoveY(firstPos - currentNr * 1.48f, 1).SetDelay(1 * i);
                    curNrArr.Add(currentNr);
                }
                else
                {
                    barak[i].DOMoveY(firstPos - curNrArr[0] * 1.48f, 1).SetDelay(1 * i);
                }
            }
            Invoke("legoKatt", 3f);
        }
        ArrayUtils.printList(curNrArr);
    }

    private void legoKatt()
    {
        canClick = true;
    }

    private void formaCheck(GameObject target, MouseEventType type)
    {
        if (!canClick) { return; }
        if (type == MouseEventType.DOWN)
        {

            // A shape named n matches the value n + 1, so the shape named "2" answers a drop of 3;
            // the parsed int is compared with the float stored in curNrArr.
            if (int.Parse(target.name) + 1 == curNrArr[curr])
            {

                UnityEngine.Debug.Log("ok");
                sManager.Play(goodFXClip);
                // In short rounds curr steps 1, 0, 1, 0, 1, so the five answers continue A B A as
                // B A B A B on bars 3 to 7.
                if (counter == 0 || counter == 1 || counter == 2)
                {
                    barak[3 + mostani].DOMove(new Vector3(barak[3 + mostani].gameObject.transform.position.x, firstPos - curNrArr[curr] * 1.48f), 1);
                    mostani++;
                    if (mostani == 5)
                    {
                        mostani = 0;
                        canClick = false;
                        // Ends the round after the last bar; canClick stays false until the next
                        // round's legoKatt.
                        Invoke("showWinLevel", 1f);
                    }

                    curr--;
                    if (curr == -1)
                    {
                        curr = 1;
                    }



                }
                else
                {
                    // In long rounds curr steps 1, 2, 0, 1, so the four answers continue A B C A
                    // as B C A B on bars 4 to 7.
                    barak[4 + mostani].DOMove(new Vector3(barak[4 + mostani].gameObject.transform.position.x, firstPos - curNrArr[curr] * 1.48f), 1);
                    mostani++;
                    if (mostani == 4)
                    {
                        mostani = 0;
                        canClick = false;
                        Invoke("showWinLevel", 1f);
                    }

                    curr++;
                    if (curr == 3)
                    {
                        curr = 0;
                    }
                }

            }
            else
            {
                // A wrong shape costs a life; when decreaseLifes returns 0 the game ends with
                // die(0) before the bad sound is played.
                if (lifeHUD.decreaseLifes() == 0)
                {
                    UnityEngine.Debug.Log("end game bad!");
                    this.die(0);
                    return;
                }
                UnityEngine.Debug.Log("bad click");
                sManager.Play(badFXClip);


            }
        }


    }
    private void showWinLevel()
    {
        whiteBg.gameObject.SetActive(true);
        // Same white flash as a level start, but goBack runs under the overlay.
        whiteBg.DOFade(1f, 0.7f).OnComplete(goBack);
        whiteBg.DOFade(0f, 0.7f).SetDelay(0.7f);

    }

    private void goBack()
    {
        // Shrinks the prize to zero before showing it, so it grows in over 0.3 s.
        winPic[counter].gameObject.GetComponent<Transform>().DOScale(0, 0.01f);
        locks[counter].gameObject.SetActive(false);
        winPic[counter].gameObject.SetActive(true);
        winPic[counter].gameObject.GetComponent<Transform>().DOScale(1, 0.3f);
        sManager.Play(prizeFXClip);
        for (int i = 0; i < 6; i++)
        {
            // Brings back the level-select openers that changeBg hid.
            lvlOpener[i].gameObject.SetActive(true);
        }
        for (int i = 0; i < counter; i++)
        {
            winPic[i].gameObject.SetActive(true);
        }
        // counter moves on here, so the loop below shades and locks only levels not yet reached.
        counter++;
        for (int i = counter; i < 6; i++)
        {
            shadow[i].gameObject.SetActive(true);
            locks[i].gameObject.SetActive(true);
        }
        // Resets the round state; without clearing curNrArr the next changeBg would append after
        // the old values and curr would point at those.
        currentNr = 0;
        curr = 1;
        mostani = 0;
        curNrArr.Clear();
        // After the sixth win the openers are blocked and endGame calls die(1); otherwise doGame
        // wires the next opener.
        if (counter == 6)
        {
            stageCanClick = false;
            UnityEngine.Debug.Log("WIN");
            Invoke("endGame", 1.5f);
        }
        else
        {
            Invoke("doGame", 0.7f);
        }

    }

    private void endGame()
    {

        this.die(1);
    }


    void Update()
    {

    }
}

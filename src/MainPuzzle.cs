/*
 * Runs a three-round picture game: a voice clip names one of nine pictures, the player picks it
 * from four on screen, and that picture then breaks into pieces that must be dropped onto matching
 * slots. The round index counter (0, 1, 2) selects which third of bigPic, which group of small
 * pieces and which slot positions are used, with 4, 6 and 9 pieces per round. Control moves
 * through Invoke timers and DOTween callbacks: gamePlay, hang and kattint for the choice step;
 * checkThePicture, fadeTheScreen, changeToPuzzle and darabokraEsik for the split; saveThePiece and
 * checkThePlace until the round's piece count is reached; then fadeAndReload and reloadGame back
 * to gamePlay. The canClick flag and the clickedAlready list are shared by all input handlers:
 * they block clicks while sounds or animations run and ignore items already used. Running out of
 * lives calls die(0), and finishing the third round calls die(1).
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using EduUtils;
using EduUtils.Events;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Common;
using EduUtils.GameUtil;

public class MainPuzzle : MainGameScript
{

    /// <summary>
    /// Nine pictures in three groups of three, one group per round (indices 0–2, 3–5, 6–8, matching
    /// the lvl1–lvl3 randomizer ranges). Each name must parse as an integer, because
    /// checkThePicture compares pictures through int.Parse of their names.
    /// </summary>
    public GameObject[] bigPic = new GameObject[9];

    /// <summary>
    /// Small pieces for the three round-one pictures, four per picture in picture order: bigPic
    /// index 0 uses elements 0–3, index 1 uses 4–7 and index 2 uses 8–11.
    /// </summary>
    public GameObject[] puzzleSmallLvl1 = new GameObject[12];

    /// <summary>
    /// Six pieces per picture: bigPic 3 uses elements 0–5, bigPic 4 uses 6–11 and bigPic 5 uses
    /// 12–17.
    /// </summary>
    public GameObject[] puzzleSmallLvl2 = new GameObject[18];

    /// <summary>
    /// Nine pieces per picture: bigPic 6 uses elements 0–8, bigPic 7 uses 9–17 and bigPic 8 uses
    /// 18–26.
    /// </summary>
    public GameObject[] puzzleSmallLvl3 = new GameObject[27];

    /// <summary>
    /// Drop slots for all rounds: elements 0–3 are shown in round one, 4–9 in round two and 10–18
    /// in round three, which is 4 + 6 + 9 = 19. The part of a slot's name after this object's name
    /// plus three more characters must equal the id of its matching piece.
    /// </summary>
    public GameObject[] pieces = new GameObject[19];

    public GameObject whiteBg;

    public SpriteRenderer fadeScreen;

    /// <summary>
    /// Each randomizer draws the round's correct picture from its own third of bigPic;
    /// fadeAndReload resets their rules when the game is won.
    /// </summary>
    Randomizer lvl1 = new Randomizer(0, 2, false);
    Randomizer lvl2 = new Randomizer(3, 5, false);
    Randomizer lvl3 = new Randomizer(6, 8, false);

    public GameObject effectPre;

    public GameObject sparkleEffekt;

    /// <summary>
    /// Four frames that show the pictures during the choice step. They are shuffled each round, and
    /// after the shuffle element 0 always receives the correct picture.
    /// </summary>
    public GameObject[] blueBg = new GameObject[4];

    public GameObject[] borders = new GameObject[2];

    /// <summary>
    /// Scatter positions for the round-one pieces, used as X/Y pairs at equal indices.
    /// darabokraEsik reorders them each round and adds a fixed offset before moving the pieces
    /// there.
    /// </summary>
    float[] posXlvl1 = new float[4] { -6.28f, 8.04f, -6.28f, 8.04f };
    float[] posYlvl1 = new float[4] { 1.48f, 1.48f, -3.94f, -3.94f };

    float[] posXlvl2 = new float[6] { -6.23f, 7.95f, -6.23f, 7.95f, -6.23f, 7.95f };
    float[] posYlvl2 = new float[6] { 2.41f, 2.41f, -1.155f, -1.155f, -4.72f, -4.72f };

    /// <summary>
    /// Round three uses nine scatter positions, one per piece.
    /// </summary>
    float[] posXlvl3 = new float[9] { -5.68f, -7.12f, -5.78f, -6.88f, 7.53f, 8.66f,
                                    7.56f,8.71f, 7.85f};
    float[] posYlvl3 = new float[9] { 2.33f , 0.82f, -1.62f, -3.93f, 2.6f, 1.31f,
                                    -1.48f, -3.15f, -5.05f};

    /// <summary>
    /// Voice clips in bigPic order: the clip at index i names the picture at bigPic index i,
    /// because hang and ujraHang index the registered clips with the same correct index used for
    /// bigPic.
    /// </summary>
    public AudioClip[] hangok = new AudioClip[9];

    public AudioClip bg;

    public AudioClip goodFX;

    public AudioClip badFX;

    public AudioClip sparkleFX;

    /// <summary>
    /// Only ujraHang assigns this; checkThePicture and ujraHang stop it before anything new starts.
    /// </summary>
    AudibleSound curSound;

    SoundClip[] minden = new SoundClip[9];

    public GameObject reloadSound;

    public LifeHUD lifeHUD;

    /// <summary>
    /// Index into bigPic of each round's correct picture. The values carry over between rounds, and
    /// gamePlay excludes all three when it picks the other pictures, including values left from
    /// earlier rounds and ones still at their initial zero.
    /// </summary>
    int lvl1correct, lvl2correct, lvl3correct;

    /// <summary>
    /// Round index 0, 1 or 2; fadeAndReload increments it and ends the game when it reaches 3.
    /// </summary>
    int counter;

    /// <summary>
    /// Id suffix of the selected piece, compared with the slot id in checkThePlace. It is set to
    /// null after a successful placement, so another piece must be selected before the next match.
    /// </summary>
    string curNr;

    GameObject currPiece;

    /// <summary>
    /// Pieces placed correctly in this round; reaching 4, 6 or 9 completes the round, and
    /// reloadGame sets it back to zero.
    /// </summary>
    int stepCount;

    /// <summary>
    /// False while audio or animations play. kattint sets it true after the voice prompt and katt
    /// sets it true when the scattered pieces arrive; a correct picture choice or a finished puzzle
    /// sets it false.
    /// </summary>
    bool canClick;

    /// <summary>
    /// Items that can no longer be clicked: wrong and correct pictures in the choice step, and
    /// placed pieces in the puzzle step. gamePlay and whiteActive replace it with a new list.
    /// </summary>
    List<Transform> clickedAlready;

    SoundManager sManager;

    SoundClip goodFXClip;

    SoundClip badFXClip;

    SoundClip sparkleFXClip;

    SoundClip bgClip;

    int correctInt;

    // Use this for initialization
    void Start()
    {
        SoundManager.reset();

        sManager = SoundManager.getInstance();

        bgClip = sManager.addSound(bg, "BACKGROUND");

        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

        sparkleFXClip = sManager.addSound(sparkleFX, "SFX");

        sManager.getLayerByName("BACKGROUND").Volume = 0.126f;

        sManager.Play(bgClip).loop = true;

        // The voice clips are registered in hangok order, so minden[i] pairs with bigPic[i].
        for (int i = 0; i < hangok.Length; i++)
        {
            minden[i] = sManager.addSound(hangok[i], "VOICE");
        }

        // Handlers for slots, pieces and the replay button are attached once and stay for the
        // whole game. The pictures get only the event component here, because gamePlay subscribes
        // checkThePicture each round and a correct choice unsubscribes it again, so handlers do
        // not pile up.
        foreach (GameObject pie in pieces)
        {
            pie.AddComponent<MouseEventSystem>().MouseEvent += checkThePlace;
        }

        foreach (GameObject pie in puzzleSmallLvl1)
        {
            pie.AddComponent<MouseEventSystem>().MouseEvent += saveThePiece;
        }

        foreach (GameObject pie in puzzleSmallLvl2)
        {
            pie.AddComponent<MouseEventSystem>().MouseEvent += saveThePiece;
        }

        foreach (GameObject pie in puzzleSmallLvl3)
        {
            pie.AddComponent<MouseEventSystem>().MouseEvent += saveThePiece;
        }


        reloadSound.gameObject.AddComponent<MouseEventSystem>().MouseEvent += ujraHang;

        foreach (GameObject pie in bigPic)
        {
            pie.AddComponent<MouseEventSystem>();
        }

        gamePlay();
    }

    /// <summary>
    /// Replay button handler: it stops any earlier replay and plays the current round's voice
    /// prompt again, and it is ignored while canClick is false.
    /// </summary>
    void ujraHang(GameObject target, MouseEventType type)
    {
        if (!canClick)
        {
            return;
        }

        if (type == MouseEventType.CLICK)
        {
            if (curSound != null)
            {
                curSound.Stop();
            }
            if (counter == 0)
            {
                curSound = sManager.Play(minden[lvl1correct]);
            }
            else if (counter == 1)
            {
                curSound = sManager.Play(minden[lvl2correct]);
            }
            else
            {
                curSound = sManager.Play(minden[lvl3correct]);
            }
        }
    }

    /// <summary>
    /// Sets up one round's choice step: it hides every slot and piece, shrinks the pictures to 0.52
    /// scale, shuffles the four frames, places the correct picture and three others, subscribes the
    /// click handler and schedules the voice prompt one second later.
    /// </summary>
    void gamePlay()
    {


        reloadSound.gameObject.SetActive(true);

        fadeScreen.gameObject.SetActive(false);

        foreach (GameObject pie in bigPic)
        {
            pie.GetComponent<Transform>().localScale = new Vector3(0.52f, 0.52f, 0);
        }

        foreach (GameObject pie in pieces)
        {
            pie.SetActive(false);
        }

        foreach (GameObject pie in puzzleSmallLvl1)
        {
            pie.SetActive(false);
        }

        foreach (GameObject pie in puzzleSmallLvl2)
        {
            pie.SetActive(false);
        }

        foreach (GameObject pie in puzzleSmallLvl3)
        {
            pie.SetActive(false);
        }

        // The frames are shuffled before any picture is placed, so the correct picture, always put
        // in blueBg[0], appears in a random frame on screen.
        ArrayUtils.randomize(ref blueBg);

        whiteBg.SetActive(false);

        if (counter == 0)
        {
            lvl1correct = lvl1.getRandom(false);

            bigPic[lvl1correct].GetComponent<Transform>().position = new Vector3(blueBg[0].transform.position.x,
                blueBg[0].transform.position.y - 0.02f);
            bigPic[lvl1correct].gameObject.SetActive(true);
        }
        else if (counter == 1)
        {
            lvl2correct = lvl2.getRandom(false);

            bigPic[lvl2correct].GetComponent<Transform>().position = new Vector3(blueBg[0].transform.position.x,
                blueBg[0].transform.position.y - 0.02f);
            bigPic[lvl2correct].gameObject.SetActive(true);
        }
        else
        {
            lvl3correct = lvl3.getRandom(false);

            bigPic[lvl3correct].GetComponent<Transform>().position = new Vector3(blueBg[0].transform.position.x,
                blueBg[0].transform.position.y - 0.02f);
            bigPic[lvl3correct].gameObject.SetActive(true);
        }

        // The other three pictures come from all nine. The loop draws again while a value equals
        // any stored correct index: in round two with lvl1correct 1 and lvl2correct 4, draws of 1
        // and 4 are rejected, and so is 0 while lvl3correct still holds its initial 0.
        Randomizer rnd = new Randomizer(0, 8, false);

        // random a tobi 3 pic
        for (int i = 1; i < 4; i++)
        {
            int dest = rnd.getRandom(false);

            while (dest == lvl1correct || dest == lvl2correct || dest == lvl3correct)
            {
                dest = rnd.getRandom(false);
            }

            bigPic[dest].GetComponent<Transform>().position = new Vector3(blueBg[i].transform.position.x,
                blueBg[i].transform.position.y - 0.02f);
            bigPic[dest].gameObject.SetActive(true);
        }

        foreach (GameObject pie in bigPic)
        {
            pie.GetComponent<MouseEventSystem>().MouseEvent += checkThePicture;
        }

        clickedAlready = new List<Transform>();

        // Invoke calls the method by its name as a string, so renaming hang means changing this
        // string too.
        Invoke("hang", 1f);

    }

    /// <summary>
    /// Plays the round's voice prompt and enables clicks only after the clip's length in seconds
    /// has passed, so no picture can be picked while the prompt is still playing.
    /// </summary>
    void hang()
    {
        if (counter == 0)
        {
            Invoke("kattint", sManager.Play(minden[lvl1correct]).Sound.Length);

        }
        else if (counter == 1)
        {
            Invoke("kattint", sManager.Play(minden[lvl2correct]).Sound.Length);
        }
        else
        {
            Invoke("kattint", sManager.Play(minden[lvl3correct]).Sound.Length);
        }
    }

    void kattint()
    {
        canClick = true;
    }

    /// <summary>
    /// Handles a click on a picture in the choice step by comparing the numeric name of the clicked
    /// picture with that of the round's correct picture.
    /// </summary>
    void checkThePicture(GameObject target, MouseEventType type)
    {
        if (clickedAlready.Contains(target.transform) || !canClick)
        {
            return;
        }

        if (type == MouseEventType.CLICK)
        {
            int targetName = int.Parse(target.name);

            if (counter == 0)
            {
                correctInt = int.Parse(bigPic[lvl1correct].name);
            }
            else if (counter == 1)
            {
                correctInt = int.Parse(bigPic[lvl2correct].name);
            }
            else
            {
                correctInt = int.Parse(bigPic[lvl3correct].name);
            }

            if (targetName == correctInt)
            {
                Debug.Log("ok");

                if (curSound != null)
                {
                    curSound.Stop();
                }


                // Marking the picture as clicked, turning off canClick and unsubscribing from
                // every picture stop any later click from counting as a second success during the
                // one-second wait before the fade.
                clickedAlready.Add(target.transform);

                canClick = false;


                GameObject effektek = GameObject.Instantiate(effectPre);

                effektek.transform.position = target.transform.position;

                foreach (GameObject pi in bigPic)
                {
                    pi.GetComponent<MouseEventSystem>().MouseEvent -= checkThePicture;
                }


                sManager.Play(goodFXClip);

                Invoke("fadeTheScreen", 1f);


            }
            else
            {
                // decreaseLifes returns the lives left. At zero the game ends through die(0);
                // otherwise the wrong picture joins clickedAlready so it cannot cost another life.
                if (lifeHUD.decreaseLifes() == 0)
                {
                    Debug.Log("end game bad!");
                    die(0);
                }
                else
                {
                    Debug.Log("bad");
                    clickedAlready.Add(target.transform);
                    sManager.Play(badFXClip);
                }
            }
        }
    }

    /// <summary>
    /// Starts two tweens on the same renderer. One fades to opaque in 0.5 s and calls
    /// changeToPuzzle while the screen is covered; the other starts after a 0.5 s delay, fades back
    /// to transparent and then calls whiteActive.
    /// </summary>
    void fadeTheScreen()
    {
        fadeScreen.gameObject.SetActive(true);
        fadeScreen.DOFade(1, 0.5f).OnComplete(changeToPuzzle);
        fadeScreen.DOFade(0, 0.5f).OnComplete(whiteActive).SetDelay(0.5f);
    }

    void whiteActive()
    {
        // The list is cleared so that in the puzzle step no piece starts out blocked by clicks
        // from the choice step.
        clickedAlready = new List<Transform>();
        fadeScreen.gameObject.SetActive(false);
    }

    /// <summary>
    /// Swaps the choice layout for the puzzle layout. It hides the HUD, the replay button, the
    /// borders and the frames, resets every picture to full scale at the white background's
    /// position and hides it, then shows only the correct picture with the round's slot group and
    /// splits it two seconds later.
    /// </summary>
    void changeToPuzzle()
    {
        lifeHUD.gameObject.SetActive(false);

        reloadSound.gameObject.SetActive(false);

        whiteBg.SetActive(true);

        foreach (GameObject b in borders)
        {
            b.SetActive(false);
        }

        foreach (GameObject b in blueBg)
        {
            b.SetActive(false);
        }

        foreach (GameObject bP in bigPic)
        {
            bP.GetComponent<Transform>().localScale = new Vector3(1, 1, 0);
            bP.GetComponent<Transform>().position = new Vector3(whiteBg.transform.position.x,
                whiteBg.transform.position.y, 0);
            bP.SetActive(false);
        }

        if (counter == 0)
        {
            bigPic[lvl1correct].gameObject.SetActive(true);
            for (int i = 0; i < 4; i++)
            {
                pieces[i].gameObject.SetActive(true);
            }
        }
        else if (counter == 1)
        {
            bigPic[lvl2correct].gameObject.SetActive(true);
            for (int i = 4; i < 10; i++)
            {
                pieces[i].gameObject.SetActive(true);
            }
        }
        else
        {
            bigPic[lvl3correct].gameObject.SetActive(true);
            for (int i = 10; i < 19; i++)
            {
                pieces[i].gameObject.SetActive(true);
            }

        }

        Invoke("darabokraEsik", 2f);

    }

    /// <summary>
    /// Replaces the whole picture with its pieces and scatters them. The piece group depends on
    /// where the correct index falls in its third; for example, in round two lvl2correct 4 selects
    /// puzzleSmallLvl2 elements 6–11.
    /// </summary>
    void darabokraEsik()
    {
        if (counter == 0)
        {
            ArrayUtils.randomize(ref posXlvl1);
            ArrayUtils.randomizeSameOrder(ref posYlvl1);

            bigPic[lvl1correct].gameObject.SetActive(false);

            if (lvl1correct == 0)
            {
                for (int i = 0; i < 4; i++)
                {
                    puzzleSmallLvl1[i].gameObject.SetActive(true);
                }
            }
            else if (lvl1correct == 1)
            {
                for (int i = 4; i < 8; i++)
                {
                    puzzleSmallLvl1[i].gameObject.SetActive(true);
                }
            }
            else
            {
                for (int i = 8; i < 12; i++)
                {
                    puzzleSmallLvl1[i].gameObject.SetActive(true);
                }
            }

            // countLoc counts only active pieces, so the k-th active piece in array order takes
            // the k-th reordered position. For picture 1, pieces 4–7 use positions 0–3, each moved
            // to X − 0.88087, Y + 1.222301 over 0.2 s.
            int countLoc = 0;
            foreach (GameObject pie in puzzleSmallLvl1)
            {
                if (pie.activeSelf)
                {
                    // Clicks are enabled again when the first of these moves finishes; each later
                    // completion just sets canClick true again.
                    pie.transform.DOMove(new Vector3(posXlvl1[countLoc] - 0.88087f,
                        posYlvl1[countLoc] + 1.222301f, 0), 0.2f).OnComplete(katt);
                    countLoc++;
                }
            }
        }
        else if (counter == 1)
        {

            ArrayUtils.randomize(ref posXlvl2);
            ArrayUtils.randomizeSameOrder(ref posYlvl2);

            bigPic[lvl2correct].gameObject.SetActive(false);

            if (lvl2correct == 3)
            {
                for (int i = 0; i < 6; i++)
                {
                    puzzleSmallLvl2[i].gameObject.SetActive(true);
                }
            }
            else if (lvl2correct == 4)
            {
                for (int i = 6; i < 12; i++)
                {
                    puzzleSmallLvl2[i].gameObject.SetActive(true);
                }
            }
            else
            {
                for (int i = 12; i < 18; i++)
                {
                    puzzleSmallLvl2[i].gameObject.SetActive(true);
                }
            }

            int countLoc = 0;
            foreach (GameObject pie in puzzleSmallLvl2)
            {
                if (pie.activeSelf)
                {
                    pie.transform.DOMove(new Vector3(posXlvl2[countLoc] - 0.88087f,
                        posYlvl2[countLoc] + 1.222301f, 0), 0.2f).OnComplete(katt);
                    countLoc++;
                }
            }
        }
        else
        {

            ArrayUtils.randomize(ref posXlvl3);
            ArrayUtils.randomizeSameOrder(ref posYlvl3);

            bigPic[lvl3correct].gameObject.SetActive(false);

            if (lvl3correct == 6)
            {
                for (int i = 0; i < 9; i++)
                {
                    puzzleSmallLvl3[i].gameObject.SetActive(true);
                }
            }
            else if (lvl3correct == 7)
            {
                for (int i = 9; i < 18; i++)
                {
                    puzzleSmallLvl3[i].gameObject.SetActive(true);
                }
            }
            else
            {
                for (int i = 18; i < 27; i++)
                {
                    puzzleSmallLvl3[i].gameObject.SetActive(true);
                }
            }

            int countLoc = 0;
            foreach (GameObject pie in puzzleSmallLvl3)
            {
                if (pie.activeSelf)
                {
                    pie.transform.DOMove(new Vector3(posXlvl3[countLoc] - 0.88087f,
                        posYlvl3[countLoc] + 1.222301f, 0), 0.2f).OnComplete(katt);
                    countLoc++;
                }
            }
        }

    }

    void katt()
    {
        canClick = true;
    }

    /// <summary>
    /// Selects a scattered piece. It clears the tint on every piece of the current round,
    /// highlights the clicked piece at 0.2, and records its id and object for checkThePlace. Placed
    /// pieces are in clickedAlready and cannot be selected again.
    /// </summary>
    void saveThePiece(GameObject target, MouseEventType type)
    {
        if (clickedAlready.Contains(target.transform) || !canClick)
        {
            return;
        }

        if (type == MouseEventType.CLICK)
        {
            if (counter == 0)
            {
                foreach (GameObject pie in puzzleSmallLvl1)
                {
                    var pieceColor = pie.GetComponent<_2dxFX_ColorRGB>();
                    pieceColor._ColorR = 0f;
                    pieceColor._ColorG = 0f;
                    pieceColor._ColorB = 0f;
                }
            }
            else if (counter == 1)
            {
                foreach (GameObject pie in puzzleSmallLvl2)
                {
                    var pieceColor = pie.GetComponent<_2dxFX_ColorRGB>();
                    pieceColor._ColorR = 0f;
                    pieceColor._ColorG = 0f;
                    pieceColor._ColorB = 0f;
                }
            }
            else
            {
                foreach (GameObject pie in puzzleSmallLvl3)
                {
                    var pieceColor = pie.GetComponent<_2dxFX_ColorRGB>();
                    pieceColor._ColorR = 0f;
                    pieceColor._ColorG = 0f;
                    pieceColor._ColorB = 0f;
                }
            }

            var selectedColor = target.GetComponent<_2dxFX_ColorRGB>();

            selectedColor._ColorR = 0.2f;
            selectedColor._ColorG = 0.2f;
            selectedColor._ColorB = 0.2f;

            // A piece name must start with as many characters as this object's name has; the rest
            // is the id. If this object's name has four characters, a piece named "abcd12" gives
            // curNr "12".
            curNr = target.name.Substring(this.name.Length);
            currPiece = target;

            Debug.Log(curNr);
        }
    }

    /// <summary>
    /// Handles a click on a slot. The slot id skips three more characters than a piece id does, so
    /// the slot for the piece above could be named "abcdxyz12". On a match the piece slides onto
    /// the slot, is locked and stepCount rises. Otherwise, including when no piece is selected and
    /// curNr is null, only the bad sound plays.
    /// </summary>
    void checkThePlace(GameObject target, MouseEventType type)
    {
        if (!canClick)
        {
            return;
        }

        if (type == MouseEventType.CLICK)
        {
            string targ = target.name.Substring(this.name.Length + 3);
            {
                if (curNr == targ)
                {
                    if (counter == 0)
                    {
                        foreach (GameObject pie in puzzleSmallLvl1)
                        {
                            var pieceColor = pie.GetComponent<_2dxFX_ColorRGB>();
                            pieceColor._ColorR = 0f;
                            pieceColor._ColorG = 0f;
                            pieceColor._ColorB = 0f;
                        }
                    }
                    else if (counter == 1)
                    {
                        foreach (GameObject pie in puzzleSmallLvl2)
                        {
                            var pieceColor = pie.GetComponent<_2dxFX_ColorRGB>();
                            pieceColor._ColorR = 0f;
                            pieceColor._ColorG = 0f;
                            pieceColor._ColorB = 0f;
                        }
                    }
                    else
                    {
                        foreach (GameObject pie in puzzleSmallLvl3)
                        {
                            var pieceColor = pie.GetComponent<_2dxFX_ColorRGB>();
                            pieceColor._ColorR = 0f;
                            pieceColor._ColorG = 0f;
                            pieceColor._ColorB = 0f;
                        }
                    }

                    clickedAlready.Add(currPiece.transform);
                    currPiece.transform.DOMove(target.transform.position, 0.2f);
                    curNr = null;
                    sManager.Play(goodFXClip);

                    stepCount++;

                    // The completion counts per round equal the piece counts 4, 6 and 9. Each
                    // branch turns off canClick, spawns the sparkle at the white background, plays
                    // its sound and calls fadeAndReload after 1.5 s.
                    if (stepCount == 4 && counter == 0 || stepCount == 6 && counter == 1 || stepCount == 9 && counter == 2)
                    {

                        if (stepCount == 4 && counter == 0)
                        {
                            Debug.Log("endPuzzle!");
                            canClick = false;


                            GameObject effektek = GameObject.Instantiate(sparkleEffekt);

                            effektek.transform.position = whiteBg.gameObject.GetComponent<Transform>().position;




                            sManager.Play(sparkleFXClip);


                            Invoke("fadeAndReload", 1.5f);


                        }

                        else if (stepCount == 6 && counter == 1)
                        {
                            Debug.Log("endPuzzle!");

                            GameObject effektek = GameObject.Instantiate(sparkleEffekt);

                            effektek.transform.position = whiteBg.gameObject.GetComponent<Transform>().position;

                            canClick = false;

                            sManager.Play(sparkleFXClip);


                            Invoke("fadeAndReload", 1.5f);

                        }

                        else if (stepCount == 9 && counter == 2)
                        {
                            Debug.Log("endPuzzle!");
                            canClick = false;

                            GameObject effektek = GameObject.Instantiate(sparkleEffekt);

                            effektek.transform.position = whiteBg.gameObject.GetComponent<Transform>().position;


                            sManager.Play(sparkleFXClip);

                            Invoke("fadeAndReload", 1.5f);

                        }
                    }
                }
                else
                {
                    sManager.Play(badFXClip);

                }
            }
        }
    }


    /// <summary>
    /// Advances to the next round. After the third round it resets the three randomizers' rules and
    /// ends the game with die(1); otherwise the screen fades to opaque, reloadGame rebuilds the
    /// choice step while the screen is covered, and a delayed fade brings it back.
    /// </summary>
    void fadeAndReload()
    {
        counter++;

        if (counter == 3)
        {
            Debug.Log("EndGameGood");

            lvl1.randomRule.Reset();
            lvl2.randomRule.Reset();
            lvl3.randomRule.Reset();

            die(1);

        }
        else
        {
            fadeScreen.gameObject.SetActive(true);
            fadeScreen.DOFade(1, 0.5f).OnComplete(reloadGame);
            fadeScreen.DOFade(0, 0.5f).SetDelay(0.5f);
        }
    }

    /// <summary>
    /// Restores what changeToPuzzle hid and resets stepCount before calling gamePlay, which itself
    /// sets the pictures back to 0.52 scale and hides fadeScreen.
    /// </summary>
    void reloadGame()
    {
        stepCount = 0;
        lifeHUD.gameObject.SetActive(true);

        foreach (GameObject b in borders)
        {
            b.SetActive(true);
        }

        foreach (GameObject b in blueBg)
        {
            b.SetActive(true);
        }

        foreach (GameObject bP in bigPic)
        {
            bP.GetComponent<Transform>().localScale = new Vector3(1, 1, 0);
        }

        gamePlay();
    }


    // Update is called once per frame
    void Update()
    {

    }
}

/*
 * Runs a listen-and-pick round game. Start registers fifteen voice clips, looping background music
 * and two effect sounds, records where the obstacle and the six objects begin, and then starts the
 * first round. Each gamePlay call shows six of the fifteen pictures on the objects and picks one
 * of them as the answer. It stores the answer in the static Glob12 fields and plays its voice
 * three seconds later; the sixth call ends the game with die(1) instead. Replaying the voice is
 * gated by Glob12.canClick, which ObstacleUpAndDown sets on collision.
 */
using System.Collections.Generic;
using UnityEngine;
using EduUtils.Events;
using EduUtils.Sound;
using EduUtils.Common;
using EduUtils.Interface;
using EduUtils.Visual;
using DG.Tweening;
public class CubeRandom : MainGameScript {


    /// <summary>
    /// The six picture objects; posX and posY keep their start positions so every round puts them
    /// back there.
    /// </summary>
    public Transform[] obj = new Transform[6];
    /// <summary>
    /// Indices of the fifteen pictures and voices, shuffled each round; only the first six are
    /// shown.
    /// </summary>
    public int[] frk1 = new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14 };
    /// <summary>
    /// After gamePlay, holds the six shown indices in shuffled order; ans[0] is the answer.
    /// </summary>
    public int[] ans = new int[6];
    public AudioClip[] hangok = new AudioClip[15];
    float[] posX = new float[6];
    float[] posY = new float[6];
    private int rounds;
    float obstX;
    float obstY;
    public GameObject obstVissza;
    SoundClip[] minden = new SoundClip[15];
    [HideInInspector]
    public SoundManager sManager;
    SoundClip bgClip;
    AudibleSound curSound;
    public AudioClip bg;
    [HideInInspector]
    public SoundClip goodFXClip;
    [HideInInspector]
    public SoundClip badFXClip;
    public GameObject reloadSound;
    public AudioClip goodFX;
    public AudioClip badFX;

    void Start() {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        for (int i = 0; i < hangok.Length; i++) {
            minden[i] = sManager.addSound(hangok[i], "VOICE");
        }
        bgClip = sManager.addSound(bg, "BACKGROUND");
        sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
        sManager.Play(bgClip).loop = true;
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        obstX = obstVissza.transform.position.x;
        obstY = obstVissza.transform.position.y;
        ans = new int[6];
        for (int q = 0; q < 6; q++) {
            obj[q].GetComponent<Rigidbody2D>().isKinematic = true;
            obj[q].GetComponent<PolygonCollider2D>().isTrigger = false;
            posX[q] = obj[q].transform.position.x;
            posY[q] = obj[q].transform.position.y;
        }
        reloadSound.gameObject.AddComponent<MouseEventSystem>().MouseEvent += ujraHang;
        gamePlay();
    }
    void ujraHang(GameObject target, MouseEventType type) {
        if (!Glob12.canClick) {
            return;
        }
        if (type == MouseEventType.DOWN) {
            if (curSound != null) {
                curSound.Stop();
            }
            curSound = sManager.Play(minden[ans[0]]);
        }
    }
    public void gamePlay() {
        rounds++;
        Debug.Log(rounds);
        // Rounds count from 1, so rounds 1 to 5 are played and the sixth call ends the game.
        if (rounds == 6) {
            Debug.Log("WINNER!!!");
            Glob12.canClick = false;
            die(1);
            return;
        }

        ArrayUtils.randomize(ref frk1);
        iTween.MoveTo(obstVissza, iTween.Hash("x", obstX, "y", obstY, "time", 0.6f, "easetype", "linear"));
        for (int q = 0; q < 6; q++) {
            obj[q].GetComponent<Rigidbody2D>().isKinematic = false;
            obj[q].GetComponent<PolygonCollider2D>().isTrigger = false;
            obj[q].GetComponent<Transform>().localScale = new Vector3(1, 1);
            obj[q].transform.position = new Vector3(posX[q], posY[q], transform.position.z);
            obj[q].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)frk1[q];
            ans[q] = frk1[q];
        }
        // Example: shown indices 7, 2, 11, 0, 14, 5 may shuffle to 11, 7, ...; object 2 then holds
        // the answer 11, and minden[11] is the voice played.
        ArrayUtils.randomize(ref ans);
        Glob12.correct = ans[0];
        Glob12.clickedAlready = new List<GameObject>();
        Invoke("hang", 3);
    }
    void hang() {
        sManager.Play(minden[ans[0]]);
    }
}
public class Glob12 : MonoBehaviour {
    public static int correct;
    public static bool canClick;
    public static List<GameObject> clickedAlready;
}

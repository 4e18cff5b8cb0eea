/*
 * Controls a bird in a scrolling level: each mouse press pushes its Rigidbody2D up, unless the
 * press lands on the game's close button, which steps the chapter playlist back and dispatches a
 * navigation start event targeting CAPITOL. Touching any trigger starts the losing end animation.
 * doneGame, which MapMover calls once its map has scrolled past its end x, flies the bird along a
 * fixed path and then calls die(1). alreadyEnded keeps the losing end from running twice and stops
 * doneGame after a loss.
 */
using UnityEngine;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Common;
using EduUtils.Interface.Events;
using DG.Tweening;

public class BirdieControler : MainGameScript
{

    private Rigidbody2D body;
    public Animator animator;
    public float forceToAdd = 2f;
    //SoundFX
    public AudioClip bg;
    public AudioClip badFX;
    public AudioClip goodFX;

    /// <summary>
    /// Set by the first trigger contact; it blocks later contacts and doneGame.
    /// </summary>
    private bool alreadyEnded = false;

    private SoundManager sManager;
    private SoundClip badFXClip;
    private SoundClip goodFXClip;
    private SoundClip bgClip;

    void Awake()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        bgClip = sManager.addSound(bg, "BACKGROUND");
        badFXClip = sManager.addSound(badFX, "SFX");
        goodFXClip = sManager.addSound(goodFX, "SFX");
        sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
        sManager.Play(bgClip).loop = true;

        body = GetComponent<Rigidbody2D>();

    }

    private bool checkHit(RaycastHit2D hit)
    {
        return hit.collider != null;
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            bool hitclose = false;
            // The press position comes from EDUCam and is turned into a world ray by the main
            // camera.
            Vector3 mPos = EduUtils.Common.EDUCam.Instance.mousePosition;
            Ray ray = Camera.main.ScreenPointToRay(mPos);
            // The Vector3 origin and direction convert to Vector2 here, so their z parts are
            // dropped.
            RaycastHit2D hit2D = Physics2D.Raycast(ray.origin, ray.direction);
            GameObject hit;
            if (checkHit(hit2D))
            {
                hit = hit2D.collider.gameObject;
                EduUtils.Interface.GameCloseButton closeButton = hit.GetComponent<GameCloseButton>();
                if (closeButton != null)
                {
                    hitclose = true;
                }
            }
            if (!hitclose)
            {
                // Each press adds the fixed upward force forceToAdd; the fall is left to the
                // Rigidbody2D.
                body.AddForce(new Vector2(0, forceToAdd));
            }
            else
            {

                // Reads the single character at index 8 of the scene name as a number; a shorter
                // name, or a non-digit at that index, throws.
                int nr = int.Parse(Application.loadedLevelName.Substring(8, 1));
                UnityEngine.Debug.Log("Telling capitol to jump to lesson:" + (nr + 1));
                // Steps the playlist back one action, then past any NONE actions, before asking
                // navigation to go to CAPITOL.
                EduUtils.Interface.InterfacePlayList.ActionList.currentChapter.currentIndex--;
                while (EduUtils.Interface.InterfacePlayList.ActionList.currentChapter.CurrentAction.type == EduUtils.Interface.InterfacePlayList.ActionType.NONE)
                {
                    EduUtils.Interface.InterfacePlayList.ActionList.currentChapter.currentIndex--;
                }
                NavigationEventSystem.getInstance().dispatchNavivigationStartEvent(new NavigationEventParams(NavigationEventParams.EventType.START, NavigationEventParams.NavigationTargetType.CAPITOL, ""));

            }

        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (!alreadyEnded)
        {
            alreadyEnded = true;
            // Stops every running tween and makes the body kinematic, so the animator alone moves
            // the bird.
            DG.Tweening.DOTween.KillAll();
            body.isKinematic = true;
            animator.enabled = true;

            sManager.Play(badFXClip);
            UnityEngine.Debug.Log("Started bad game end anim!");
        }

    }

    public void doneGame()
    {
        // After a loss the winning path is never started.
        if (alreadyEnded) return;
        body.isKinematic = true;
        sManager.Play(goodFXClip);
        UnityEngine.Debug.Log("End game good start anim");
        Vector3[] pathArray = new Vector3[]   {
	    new Vector3( 0.08757383f, 0.03206266f, 0f),
	     new Vector3( 5.230169f, 1.263003f, 0f),
	    new Vector3( 7.992946f, 3.998425f, 0f),
		new Vector3( 9.552136f, 7.609184f, 0f)
	};
        // Flies through the four fixed points in 2 s along a CatmullRom curve, then calls
        // endGameGoodDoneAnim.
        transform.DOPath(pathArray, 2f, PathType.CatmullRom, PathMode.TopDown2D, 10, null).SetEase(Ease.Linear).OnComplete(endGameGoodDoneAnim);

    }
    public void endGameBadAnimDone()
    {
        UnityEngine.Debug.Log("Game ended!");
        die(0);
    }
    private void endGameGoodDoneAnim()
    {
        UnityEngine.Debug.Log("End game good end anim");
        die(1);
    }
}

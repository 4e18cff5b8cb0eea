/*
 * Runs a fruit-clicking stage game. A repeating timer asks a tree for a fruit, and each click
 * moves a progress bar by that fruit's point value. Birds fly across at random intervals and end
 * any fruit they touch. When the bar reaches y 0 on stage 0, the game cleans the first tree, fades
 * an overlay and slides holder to the next scene; on a later stage it ends with die(1).
 */
using UnityEngine;
using System.Collections.Generic;
using EduUtils.GameUtil;
using EduUtils.Events;
using DG.Tweening;
using EduUtils.Interface;
using EduUtils.Sound;

public class TheFruitieGame : MainGameScript {

	public float showFruitInterval=7f;
    public FruitTree[] trees;
    public int currentStage = 0;
    public Transform bar;
    public UnityStandardAssets.ImageEffects.ScreenOverlay effect;
    public GameObject holder;
    public GameObject starPrefab;
    public GameObject birdPrefab;

	public NumberRange showBirdInterval = new NumberRange (7, 15);

	[ReadOnly]public int nextBirdIn = 0;
	private float lastBirdTime=0;
	private Randomizer birdTimeRandom;

	public bool shouldAskQuestion=true;
    bool levelIsChangeing = false;

    public AudioClip bg;
    public AudioClip goodFX;
    public AudioClip badFX, birdFX;
    SoundManager sManager;
    SoundClip goodFXClip, badFXClip, birdFXClip, bgClip;


    float progressBarInitialY;
    float proggresBarIncreaseRate;

    public void Start () 
	{
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        bgClip = sManager.addSound(bg, "BACKGROUND");
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        birdFXClip = sManager.addSound(birdFX, "SFX");
        sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
        sManager.Play(bgClip).loop = true;

        progressBarInitialY = bar.position.y;
        // Each point moves the bar by one hundredth of its starting distance from 0. For example,
        // a start y of -5 gives a rate of 0.05, so 100 net points bring the bar to 0.
        proggresBarIncreaseRate = -1f * progressBarInitialY / 100f;
		birdTimeRandom = new Randomizer (showBirdInterval,true);
		nextBirdIn = birdTimeRandom.getRandom ();
        // putQ runs at once and then every showFruitInterval seconds; shouldAskQuestion is what
        // pauses it.
        InvokeRepeating ("putQ", 0, showFruitInterval);
	}

	void putQ()
	{
		if (!shouldAskQuestion) {
			return;
		}
		FruitTree tree;
		// Stage 0 draws only from the first tree, and later stages pick the second or third tree
		// with even odds.
		if (currentStage == 0) {
			tree = trees [0];
		} else {
			if(UnityEngine.Random.value<=0.5)
			{
				tree = trees [1];
			}
			else
			{
				tree = trees [2];
			}
		}

		Fruit fruit=tree.startFruit();

		if (fruit != null) {
			// fruitDone removes both handlers when the fruit completes, so a fruit that is started
			// again is not handled twice.
			fruit.FruitComplete += fruitDone;
			fruit.mEvent.MouseEvent += fruitClick;
		}		
	}

	private void fruitClick(GameObject fruitObject,MouseEventType type)
	{
		if (type == MouseEventType.DOWN) {
			Fruit fr = fruitObject.GetComponent<Fruit> ();
            float toBarY = bar.position.y + (proggresBarIncreaseRate * fr.pointValue);
            // Clamped so the bar never passes 0, the completion height tested below.
            if (toBarY > 0)
                toBarY = 0;
            bar.position = new Vector3(bar.position.x, toBarY ,0);
            if (fr.pointValue > 0)
            {
                Instantiate(starPrefab, fruitObject.transform.position, new Quaternion());
                sManager.Play(goodFXClip);

            }
                
            else
            {
                Debug.Log("bad click");
                sManager.Play(badFXClip);
            }

            if (bar.position.y >= 0)
            {
                if (currentStage == 0)
                {
					trees [0].doClean ();
                    // Both flags stop putQ and birds until levelChangeDone clears them at the end
                    // of the holder move.
                    levelIsChangeing = true;
					shouldAskQuestion = false;
                    bar.position = new Vector3(bar.position.x, 0,0);
                    // The overlay fades in over 1 s and the bar resets when that fade ends. The
                    // holder moves at 1 s and takes 0.1 s, and the fade-out starts at 1.3 s, so
                    // the swap happens at full overlay intensity.
                    DOTween.To(setVig, 0f, 1f, 1f).SetEase(Ease.Linear).OnComplete(resetBar);
                    holder.transform.DOMove(new Vector3(-19.72f, 0), 0.1f).SetEase(Ease.Linear).SetDelay(1f).OnComplete(levelChangeDone);
                    DOTween.To(setVig, 1f, 0f, 1f).SetEase(Ease.Linear).SetDelay(1.3f);

                    currentStage++;
                }
                else
                {
					trees [1].doClean ();
					trees [2].doClean ();
                    levelIsChangeing = true;
					shouldAskQuestion = false;


                    Debug.Log("End game good!");
                    die(1);
                }
            }

            // Raises FruitComplete, which hides the fruit on its tree and detaches this game's
            // handlers.
            fr.dispatchDone ();
		}
	}

    void resetBar()
    {
        bar.position = new Vector3(bar.position.x, progressBarInitialY, 0);
    }

    void setVig(float value)
    {
        effect.intensity = value;
    }

	private void levelChangeDone()
	{
        levelIsChangeing = false;
		shouldAskQuestion = true;
	}

	private void fruitDone(Fruit fruit)
	{
		fruit.FruitComplete -= fruitDone;
		fruit.mEvent.MouseEvent -= fruitClick;
	}
		
	void Update ()
	{
		// lastBirdTime advances even when addBird returns early. nextBirdIn is drawn only once, in
		// Start.
		if (lastBirdTime + nextBirdIn <= Time.time && !levelIsChangeing) {
			lastBirdTime = Time.time;
			addBird ();
		}
	}

	private void addBird()
	{
		if (levelIsChangeing || !shouldAskQuestion) {
			return;
		}
		Debug.Log ("Adding bird!");
		sManager.Play (birdFXClip);

		List<Fruit> currentFruits;
		if (currentStage == 0) {
			currentFruits = trees [0].activeFruits;
		} else {
			currentFruits = new List<Fruit> ();
			currentFruits.AddRange (trees [1].activeFruits);
			currentFruits.AddRange (trees [2].activeFruits);
		}

		Randomizer rand = new Randomizer (1, currentFruits.Count,true);
		Fruit destination=null;

		// Any failure while picking from the list, such as when no fruit is active, is swallowed
		// and leaves destination null, so no bird is sent.
		try
		{
			destination=currentFruits[rand.getRandom () - 1];
		}
		catch
		{
		}

		if(destination==null)
		{
			return;
		}

		// The bird crosses at the chosen fruit's height, from x 10.55 to -13.31 over 3 s, and is
		// destroyed when the move completes.
		Vector3 startPos = new Vector3 (10.55f, destination.transform.position.y);
		Vector3 endPos = new Vector3 (-13.31f, destination.transform.position.y);
		GameObject bird = Instantiate (birdPrefab);
		bird.transform.position = startPos;
		bird.transform.DOMove (endPos, 3f).SetEase (Ease.Linear).OnComplete (()=>doneBird(bird));
		bird.AddComponent<ColliderEventSystem> ().TriggerEntered+=birdHitFruit;
	}

	private void doneBird(GameObject bird)
	{
		Destroy (bird);
	}

	private void birdHitFruit(ColliderEventSystem eventTarget,Collider2D other)
	{
		// Ends the touched fruit the same way a click does, but it moves no bar and plays no
		// sound.
		other.gameObject.GetComponent<Fruit> ().dispatchDone ();
	}

}

using System;
using System.Collections.Generic;
using DG.Tweening;
using EduUtils.Common;
using EduUtils.GameUtil;
using EduUtils.Sound;
using EduUtils.Visual;
using EduUtils.Interface;
using UnityEngine;

using EduUtils.Events;

public class FacerMain : MainGameScript
{
    //what should be the max number of faces to show on each go
    public static uint TOTAL_FACES_TO_SHOW = 24;
    /// <summary>
    /// Both limits are static and are overwritten in Awake from the difficulty, so the value seen
    /// depends on the last Awake.
    /// </summary>
    public static uint MAX_PER_CAT = 9;

    /// picks the color prefab of each face
    private Randomizer faceColorRandom = new Randomizer(1, 4, true);

    public GameObject goodPlaceFacePrefab;
    //retain refrence of the faces to trash them on end of game
    private List<ObjectSequence> faces = new List<ObjectSequence>();
    public GameObject[] facePrefabs;

    public GameObject[] targets;

    public _2dxFX_GrayScale[] tools;
    public GameObject toolHolder;

    public AudioClip bg;
    public AudioClip goodFX;
    public AudioClip badFX;
    public LifeHUD lifeHUD;

    Randomizer countRandom;

    uint[] countForType; //how much of every of the four


    // stored as positions for worldspace
    Vector3[] facePositions = new Vector3[]
    {
        new Vector3(-7.75f,-3.87f,0),
        new Vector3(3.65f,-2.39f,0),
        new Vector3(-5.85f,-2.39f,0),
        new Vector3(1.75f,-3.87f,0),
        new Vector3(5.55f,-3.87f,0),
        new Vector3(-3.95f,-2.39f,0),
        new Vector3(-2.05f,-3.87f,0),
        new Vector3(-5.85f,-0.87f,0),
        new Vector3(-7.75f,-2.39f,0),
        new Vector3(-5.85f,-3.87f,0),
        new Vector3(5.55f,-0.87f,0),
        new Vector3(-3.95f,-3.87f,0),
        new Vector3(-0.15f,-3.87f,0),
        new Vector3(-3.95f,-0.87f,0),
        new Vector3(-0.15f,-0.87f,0),
        new Vector3(5.55f,-2.39f,0),
        new Vector3(3.65f,-0.87f,0),
        new Vector3(1.75f,-0.87f,0),
        new Vector3(-2.05f,-2.39f,0),
        new Vector3(1.75f,-2.39f,0),
        new Vector3(3.65f,-3.87f,0),
        new Vector3(-0.15f,-2.39f,0),
        new Vector3(-7.75f,-0.87f,0),
        new Vector3(-2.05f,-0.87f,0),
    };

    //in local space for the targets
    Vector3[] innerTargetPositions = new Vector3[]{
        new Vector3(-1.051f, 0.544f, 0),
        new Vector3(0.04850017f, 0.544f, 0),
        new Vector3(1.148f, 0.544f, 0),

        new Vector3(-1.051f, -0.33f, 0),
        new Vector3(0.04850017f, -0.33f, 0),
        new Vector3(1.148f, -0.33f, 0),

        new Vector3(-1.051f, -1.19f, 0),
        new Vector3(0.04850017f, -1.19f, 0),
        new Vector3(1.148f, -1.19f, 0),
    };
    float innerTargetScale = 0.55f;
    bool canClick = true;

    //currently selected face and target
    ObjectSequence currentFace;
    _2dxFX_Outline currentFaceLine;
    GameObject currentTarget;
    _2dxFX_Outline currentTargetLine;

    bool toolAnimated = false;
    _2dxFX_GrayScale currentTool;

    SoundManager sManager;
    SoundClip goodFXClip, badFXClip, bgClip;

    List<GameObject> clickedAlready;

    // Start is called before the first frame update
    void Awake()
    {
        SoundManager.reset();
        this.sManager = SoundManager.getInstance();

        this.bgClip = sManager.addSound(bg, "BACKGROUND");
        this.goodFXClip = sManager.addSound(goodFX, "SFX");
        this.badFXClip = sManager.addSound(badFX, "SFX");

        // 0.6 * 0.21 gives a background volume of 0.126.
        this.sManager.getLayerByName("BACKGROUND").Volume = 0.6f * 0.21f;
        var backgroundSound = sManager.Play(bgClip);
        backgroundSound.loop = true;

        //select level
        if (DificultyLevel.SelectedDifficulty == 0)
        {
            // Difficulty 0 uses 15 faces with at most 5 per category; any other level uses 18
            // faces with at most 9.
            TOTAL_FACES_TO_SHOW = 15;
            MAX_PER_CAT = 5;
        }
        //hell on earth
        else
        {
            TOTAL_FACES_TO_SHOW = 18;
            MAX_PER_CAT = 9;
        }

        //our faces will have a limit
        //setup random limits of numbers
        countRandom = new Randomizer(1, (int)MAX_PER_CAT, true);


        // Keep redrawing until the remainder left for the fourth type lies between 3 and
        // MAX_PER_CAT. On easy, a sum of 11 leaves 4, which is accepted; a sum of 13 leaves 2 and
        // forces a redraw. If the sum exceeds the total, the uint subtraction wraps to a huge
        // value and fails the upper bound, so that draw is retried as well.
        bool totalNotOver = false;
        //while not more objects are needed
        while (!totalNotOver)
        {
            UInt32 total = 0;
            countForType = new UInt32[4];

            //generate count for 3 first types
            for (int i = 0; i < 3; i++)
            {
                //get numbers from the random limits
                countForType[i] = (uint)countRandom.getRandom();
                //get and add number of actual used objects here
                // this is used to prevent false randoms generation
                total += (uint)countRandom.randomRule.getLastBlock();
            }


            //check and generate number of the 4th type from the remaining to fit the scene
            if (TOTAL_FACES_TO_SHOW - total >= 3 && TOTAL_FACES_TO_SHOW - total <= MAX_PER_CAT)
            {
                totalNotOver = true;
                //get count of necessary objects
                countForType[3] = TOTAL_FACES_TO_SHOW - total;
            }
        }
        Debug.Log("Count array will be:" + ArrayUtils.ArrayToString(countForType));


        //create the faces
        ArrayUtils.randomize(ref facePositions); //on begin randomize positions for more randommization
        // itemNumber indexes facePositions, which has 24 slots, so the faces created must not
        // exceed that.
        UInt32 itemNumber = 0;

        for (UInt32 type = 0; type < 4; type++)
        {
            for (int j = 0; j < countForType[type]; j++)
            { //create faces from prefab
                var newFace = GameObject.Instantiate(facePrefabs[faceColorRandom.getRandom() - 1]).GetComponent<ObjectSequence>();

                faces.Add(newFace);

                newFace.name = "face" + itemNumber;

                // Subscribing first lets the change raised by setting CurrentChildIndex attach the
                // click handler. The child index doubles as the face's category, 0-3, and matches
                // the target's index in targets.
                newFace.CurrentChildChanged += faceCurrentChildChange;
                newFace.CurrentChildIndex = type;
                newFace.transform.position = facePositions[itemNumber];
                itemNumber += 1;
            }

            //set mouse events for the targets
            targets[type].AddComponent<MouseEventSystem>().MouseEvent += targetMouseClick;
        }

        clickedAlready = new List<GameObject>(); //The list with the clicked cubes.
    }

    /// called when a face change. attach a mouse event on the new active child of the face;
    private void faceCurrentChildChange(ObjectSequence target, UInt32 index)
    {
        // Each change adds another MouseEventSystem to the newly shown child.
        target.CurrentChild.AddComponent<MouseEventSystem>().MouseEvent += faceMouseEvent;
    }

    private void targetMouseClick(GameObject target, MouseEventType type)
    {
        //get objectsequence
        if (type == MouseEventType.CLICK && canClick)
        {
            // Clicking the selected target again deselects it.
            if (target != currentTarget)
            {
                //update target
                var line = target.AddComponent<_2dxFX_Outline>();
                line._ColorX = Color.green;

                if (currentTargetLine != null)
                    GameObject.DestroyImmediate(currentTargetLine);
                currentTargetLine = line;
                currentTarget = target;
                //check pair
                checkPair();
            }
            else
            {
                if (currentTargetLine != null)
                    GameObject.DestroyImmediate(currentTargetLine);
                currentTarget = null;
                currentFace = null;
            }
        }
    }

    private void faceMouseEvent(GameObject target, MouseEventType type)
    {
        var face = target.GetComponentInParent<ObjectSequence>();
        //get objectsequence
        if (type == MouseEventType.CLICK && canClick)
        {
            if (face != currentFace)
            {
                //update face current frame with the active child
                var line = face.CurrentChild.AddComponent<_2dxFX_Outline>();
                line._ColorX = Color.green;

                if (currentFaceLine != null)
                    GameObject.DestroyImmediate(currentFaceLine);

                currentFaceLine = line;
                currentFace = face;

                //check pair
                checkPair();
            }
            else
            {
                if (currentFaceLine != null)
                    GameObject.DestroyImmediate(currentFaceLine);

                currentFaceLine = null;
                currentFace = null;
            }
        }
    }

    //check of the face and target match
    private void checkPair()
    {
        // toolAnimated false is the sorting phase (face to target); true is the tool phase (tool
        // to target).
        if (!toolAnimated)
        {
            if (currentTarget == null || currentFace == null) //ensure not null
                return;

            //move to target, check if the face type and the target type match, and do the tweening
            if (Array.IndexOf(targets, currentTarget) == currentFace.CurrentChildIndex)
            {
                // childCount is read before reparenting, so it gives the next free slot.
                // innerTargetPositions has 9 slots, so a target holds at most 9 faces.
                var targetLocation = innerTargetPositions[currentTarget.transform.childCount];

                //remove mouse event from new target. ensure vanilla clicks
                currentFace.CurrentChild.GetComponent<MouseEventSystem>().MouseEvent -= faceMouseEvent;

                //do tweening
                currentFace.transform.parent = currentTarget.transform;
                // With its collider off, a placed face no longer takes clicks.
                currentFace.CurrentChild.GetComponent<Collider2D>().enabled = false;

                currentFace.transform.DOScale(new Vector3(innerTargetScale, innerTargetScale, innerTargetScale), 0.7f).SetEase(Ease.OutCubic);
                currentFace.transform.DOLocalMove(
                    targetLocation, 0.7f).SetEase(Ease.OutCubic).OnComplete(
                        () => { moveDone(targetLocation); }
                    );

                // The 0.9s delay lets the 0.7s tween finish before the sound plays.
                StartCoroutine(this.sManager.PlayWithDelay(this.goodFXClip, 0.9f));
            }
            else
            {
                if (lifeHUD.decreaseLifes() == 0)
                {
                    Debug.Log("end game bad!");
                    die(0);
                }
                else
                {
                    Debug.Log("bad click");
                    this.sManager.Play(this.badFXClip);
                }
            }

            //anyways reset state

            if (currentFaceLine != null)
                GameObject.DestroyImmediate(currentFaceLine);

            // The selection is cleared whether or not the pair matched.
            currentFaceLine = null;
            currentFace = null;

            if (currentTargetLine != null)
                GameObject.DestroyImmediate(currentTargetLine);

            currentTarget = null;
            currentFace = null;
        }
        else
        {
            if (currentTarget == null || currentTool == null)
            {
                Debug.Log(currentTarget + "-" + currentTool);
                return;
            }

            var childCount = currentTarget.transform.childCount;

            // A target that is already fixed costs no life; it is only deselected below.
            if (!clickedAlready.Contains(currentTarget)) //skip a target that was already fixed
            {
                // The tool object's name must be the decimal count of faces in the target; a
                // target holding 5 faces matches the tool named "5".
                if (childCount.ToString() == currentTool.gameObject.name)
                {
                    Debug.Log("right click");
                    clickedAlready.Add(currentTarget);
                    StartCoroutine(this.sManager.PlayWithDelay(this.goodFXClip, 0.2f));
                    
                    foreach (Transform child in currentTarget.transform)
                    {
                        var effect = Instantiate(goodPlaceFacePrefab);
                        // Every face placed in a target needs a child named "hammer".
                        effect.transform.position = child.Find("hammer").position;
                        effect.GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerName = "foreground3";
                        effect.GetComponent<ParticleSystemCleaner>().ParticleSystemDone += pSystemDone;

                        child.Find("hammer").gameObject.SetActive(true);
                    }

                    //after 4 targets are fixed the game is finished
                    if (clickedAlready.Count == 4)
                    {
                        canClick = false;
                        return;
                    }
                }
                else
                {
                    if (lifeHUD.decreaseLifes() == 0)
                    {
                        Debug.Log("end game bad!");
                        die(0);
                    }
                    else
                    {
                        this.sManager.Play(this.badFXClip);
                        Debug.Log("bad click");
                    }
                }
            }

            // Grayscale on every tool means nothing is selected; the selected tool has grayscale
            // disabled.
            foreach (var tool in tools)
            {
                tool.enabled = true;
            }

            if (currentTargetLine != null)
                GameObject.DestroyImmediate(currentTargetLine);

            currentTarget = null;
            currentTool = null;
        }
    }

    private void pSystemDone(ParticleSystemEvent target)
    {
        // Any effect finishing after all four targets are fixed ends the game as a win.
        if(clickedAlready.Count == 4)
        {
            die(1);
        }
    }

    //called on the tweening complete event
    private void moveDone(Vector3 facePosition)
    {
        GameObject effect = Instantiate(goodPlaceFacePrefab);
        effect.transform.position = facePosition;

        effect.GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerName = "foreground3";
        effect.GetComponent<ParticleSystemCleaner>().ParticleSystemDone += doneEffectDone;
    }

    //when the effect is done check how many items are placed in every target if the match location counts
    private void doneEffectDone(ParticleSystemEvent target)
    {
        checkCountInCategories();
    }

    private void checkCountInCategories()
    {
        // This runs after each placement effect. The tool phase starts only when every target's
        // child count equals its generated count.
        bool allEqual = true;
        for (int i = 0; i < 4; i++)
        {
            if (countForType[i] != targets[i].transform.childCount)
            {
                allEqual = false;
            }
        }

        //all 4 targets have the proper count of items and they are properly matched to match colors
        if (allEqual)
        {
            goNextObjective();
        }
    }

    //if all categories are done go to next task
    private void goNextObjective()
    {
        // The toolAnimated guard makes the switch to the tool phase happen once.
        if (!toolAnimated)
        {
            toolAnimated = true;

            // Tools from MAX_PER_CAT up to 8 are hidden, so easy leaves tools 0-4. tools needs 9
            // entries.
            for (int i = (int)MAX_PER_CAT; i < 9; i++)
            {
                tools[i].gameObject.SetActive(false);
            }

            //go to center of screen for the tools
            toolHolder.transform.DOMove(Vector3.zero, 0.7f).SetEase(Ease.OutCubic).OnComplete(addToolEvent);
        }
    }

    //when tools are on the center add click listeners 
    private void addToolEvent()
    {
        Debug.Log("adding mouse events!");
        // Listeners are added only after the holder reaches the centre, so the tools cannot be
        // clicked while moving.
        for (int i = 0; i < MAX_PER_CAT; i++)
        {
            tools[i].gameObject.AddComponent<MouseEventSystem>().MouseEvent += handleToolClick;
        }
    }

    private void handleToolClick(GameObject target, MouseEventType type)
    {
        if (type != MouseEventType.CLICK || !canClick)
            return;

        var tool = target.GetComponent<_2dxFX_GrayScale>();
        // Clicking the selected tool again deselects it by restoring its grayscale.
        if (tool != currentTool)
        {
            foreach (var t in tools)
            {
                t.enabled = true;
            }

            tool.enabled = false;
            currentTool = tool;

            checkPair();
        }
        else
        {
            tool.enabled = true;
            currentTool = null;
        }
    }
}

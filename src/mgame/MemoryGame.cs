/*
 * Runs a memory game over consecutive levels: doSelectLevel activates levelObjects[levelNumber],
 * fills its MemoryCard children with random, shuffled pairs and wires doCardClick to each card.
 * Clicks flip face-down cards into selectedCards, and Update judges the pair once both cards show
 * their face, marking a match with bubbles or flipping the cards back after a second. When every
 * card is matched, the end of the last bubble effect runs particleSystemDoneGoNextLevel, which
 * loads the next level or calls die(1) after level index 2. canClick and clickedAlready are shared
 * by the click handler, Update and the flip-back coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Interface.Events;
using EduUtils.Events;
using EduUtils.Visual;
using EduUtils.Common;
using EduUtils.Sound;

public class MemoryGame : MainGameScript
{
    public GameObject[] levelObjects;
    public GameObject[] cardChildrenSet1Prefabs;
    public GameObject[] cardChildrenSet2Prefabs;
    public GameObject bubblePrefab;

    public AudioClip bg;
    public AudioClip goodFX;
    public AudioClip badFX;
    public AudioClip clickFX;

    [ReadOnly]
    public List<MemoryCard> selectedCards;
    [ReadOnly]
    public GameObject level;
    [ReadOnly]
    public int levelNumber;

    private List<MemoryCard> cards;
    /// <summary>
    /// Card objects already taken in the current attempt; doCardClick ignores them.
    /// </summary>
    private List<GameObject> clickedAlready;
    private Randomizer cardTypeRandom;
    /// <summary>
    /// False while a wrong pair waits to flip back.
    /// </summary>
    bool canClick = true;

    //SoundFX
    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;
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
        clickFXClip = sManager.addSound(clickFX, "SFX");
        sManager.getLayerByName("BACKGROUND").Volume = 0.126f;

        sManager.Play(bgClip).loop = true;
        doSelectLevel();
    }

    private void doSelectLevel()
    {


        if (level != null)
        {
            cleanOldLevel();
        }
        // Ids drawn here index the prefab sets from 0 after the - 1 below.
        cardTypeRandom = new Randomizer(1, cardChildrenSet1Prefabs.Length);
        selectedCards = null;
        level = levelObjects[levelNumber];
        level.SetActive(true);
        cards = new List<MemoryCard>();
        cards.AddRange(level.GetComponentsInChildren<MemoryCard>());

        // One type id per pair; cards.Count / 2 rounds down, and the second half of cardsId reads
        // these ids at i minus the half, which stays in range only for an even card count.
        int[] perecheCards_ids = new int[cards.Count / 2];
        for (int i = 0; i < perecheCards_ids.Length; i++)
        {
            perecheCards_ids[i] = cardTypeRandom.getRandom() - 1;
        }

        // The first half of the names comes from set 1 and the second half from set 2 with the
        // same ids, so each pair is one card of each set; e.g. 4 cards and ids [3, 0] give 1_3,
        // 1_0, 2_3, 2_0.
        string[] cardsId = new string[cards.Count];
        for (int i = 0; i < cardsId.Length; i++)
        {
            string fullPrefabName;
            if (i < perecheCards_ids.Length)
            {
                fullPrefabName = "1_" + perecheCards_ids[i];
            }
            else
            {
                fullPrefabName = "2_" + perecheCards_ids[i - perecheCards_ids.Length];
            }
            cardsId[i] = fullPrefabName;
        }

        //randomizes the objects stored in the cardsId array. those objects will be instantiated into the cards below
        ArrayUtils.randomize(ref cardsId);

        for (int i = 0; i < cards.Count; i++)
        {


            GameObject cardContent = GameObject.Instantiate(getPrefab(cardsId[i]));
            // The id after the underscore is the same for both cards of a pair, and registerChild
            // receives it with the instantiated content.
            int ssId = int.Parse(cardsId[i].Split('_')[1]);

            cards[i].registerChild(cardContent, ssId);
            cards[i].gameObject.AddComponent<MouseEventSystem>().MouseEvent += new GenericMouseEvent<GameObject>.MouseDelegate(doCardClick);
        }


        clickedAlready = new List<GameObject>();



    }

    private void doCardClick(GameObject targetGameObject, MouseEventType type)
    {
        // Ignores clicks while a wrong pair waits and on cards already taken; the click sound
        // below plays even when a later check rejects the click.
        if (!canClick || clickedAlready.Contains(targetGameObject)) { return; }
        if (type == MouseEventType.DOWN)
        {
            sManager.Play(clickFXClip);
            if (selectedCards == null)
            {
                selectedCards = new List<MemoryCard>();
            }
            MemoryCard thisCard = targetGameObject.GetComponent<MemoryCard>();
            if (thisCard.state == MemoryCard.CardState.FLIPING)
            {
                return;
            }
            // A third card cannot be picked until Update has judged the pair.
            if (selectedCards.Count >= 2)
            {
                return;
            }
            if (thisCard.matched)
            {
                return;
            }
            // Only a card showing its back is taken and flipped; a face-up unmatched card is
            // dropped from the selection instead.
            if (thisCard.state == MemoryCard.CardState.FLIP_SIDE)
            {
                selectedCards.Add(thisCard);
                clickedAlready.Add(targetGameObject);
                thisCard.doFlip();

            }
            else
            {
                selectedCards.Remove(thisCard);
                clickedAlready.Remove(targetGameObject);
            }
        }
    }

    /// <summary>
    /// Looks for "item" + partialName in set 1, then in set 2, and returns the first match or null.
    /// </summary>
    private GameObject getPrefab(string partialName)
    {
        foreach (GameObject go in cardChildrenSet1Prefabs)
        {
            if (go.name == "item" + partialName)
            {
                return go;
            }
        }
        foreach (GameObject go in cardChildrenSet2Prefabs)
        {
            if (go.name == "item" + partialName)
            {
                return go;
            }
        }
        return null;
    }

    private void cleanOldLevel()
    {
        // Destroys the finished level object at once, before the next one is activated.
        GameObject.DestroyImmediate(level);
    }

    void Update()
    {

        bool doFlipCards = false;
        ParticleSystemCleaner ps = null;
        if (selectedCards != null && selectedCards.Count == 2)
        {
            var card1 = selectedCards[0];
            var card2 = selectedCards[1];
            // Judging waits until both flips have finished, that is, until both cards are in FACE.
            if (card1.state == MemoryCard.CardState.FACE && card2.state == MemoryCard.CardState.FACE)
            {
                //both are face
                selectedCards = new List<MemoryCard>();
                // The matched flag keeps found cards out of play, since doCardClick rejects them.
                if (card1.childType == card2.childType)
                {
                    card1.matched = true;
                    card2.matched = true;
                    doFlipCards = true;
                    this.addBubbles(card1.transform.position);
                    // Only the second bubble effect is kept; its end starts the next level.
                    ps = this.addBubbles(card2.transform.position);
                    sManager.Play(goodFXClip);
                }
                else
                {
                    // Clicks stay off until doFlipBack turns both cards back after 1 s.
                    StartCoroutine(doFlipBack(card1, card2));
                    canClick = false;
                }
            }
        }


        if (doFlipCards)
        {
            // The level is done when no card is unmatched.
            bool levelDone = true;
            foreach (MemoryCard card in cards)
            {
                if (!card.matched)
                {
                    levelDone = false;
                    break;
                }
            }
            if (levelDone)
            {
                ps.ParticleSystemDone += new ParticleSystemEvent.ParticlySystemDoneDelegate(particleSystemDoneGoNextLevel);
            }
        }
    }

    private IEnumerator doFlipBack(MemoryCard card1, MemoryCard card2)
    {
        yield return new WaitForSeconds(1f);
        card1.doFlip();
        card2.doFlip();
        canClick = true;
        // Clearing clickedAlready makes the two cards clickable again; matched cards stay blocked
        // by their matched flag.
        clickedAlready = new List<GameObject>();
        sManager.Play(badFXClip);
    }

    private void particleSystemDoneGoNextLevel(ParticleSystemEvent target)
    {
        levelNumber++;
        // Levels are indices 0 to 2 of levelObjects; reaching 3 ends the game with die(1).
        if (levelNumber < 3)
        {
            doSelectLevel();
        }
        else
        {
            UnityEngine.Debug.Log("end game good");
            this.die(1);
        }
    }

    private ParticleSystemCleaner addBubbles(Vector3 position)
    {
        GameObject go = GameObject.Instantiate(bubblePrefab, position, new Quaternion());
        return go.GetComponent<ParticleSystemCleaner>();
    }
}

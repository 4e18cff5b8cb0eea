/*
 * Shows one chapter's lesson and game elements and moves an indicator to whichever one the player
 * has picked. Start chooses which of the two `sageti` objects to show, turns on the chapter object
 * for `ActionList.currentChapterIndex` and sorts its child `Element`s into lesson and game lists.
 * It also hooks each element's clicks and registers the voice sounds. It then calls SelectActive,
 * which marks the element matching the chapter's current action and relies on those lists already
 * being filled. Every change of `ActiveELement` goes through its setter, which moves the
 * indicator, and Play hands the active element back to the chapter as its current action.
 */
using System.Collections.Generic;

using UnityEngine;

using EduUtils.Events;
using EduUtils.Interface;
using EduUtils.Interface.CapitolInterface;
using EduUtils.Interface.Navigation;
using EduUtils.Interface.InterfacePlayList;
using EduUtils.Sound;

public class BrarilinCapitolInterface : MonoBehaviour
{
    public GameObject[] sageti;
    /// <summary>
    /// Filled in Start; SelectActive searches this list before `gameElements`, and its first entry
    /// is the fallback selection.
    /// </summary>
    private List<Element> lessonElements = new List<Element>();
    private List<Element> gameElements = new List<Element>();
    public GameObject backButton;
    public Indicator indicator;

    public GameObject playButton;

    public GameObject[] capitols;
    private Element _activeElement;
    /// <summary>
    /// When true, SelectActive advances the chapter past NON_VISUAL actions before matching an
    /// element.
    /// </summary>
    public bool skipNoneVisual;
    
    //Sounds
    public AudioClip[] capitolInterfaceSounds;

    private void Start()
    {
        // Chapter index 2 shows `sageti[0]` and every other chapter shows `sageti[1]`; the
        // `activeSelf` checks only skip SetActive calls that would change nothing.
        if (ActionList.currentChapterIndex == 2)
        {
            if (!sageti[0].activeSelf)
            {
                sageti[0].SetActive(true);
            }

            if (sageti[1].activeSelf)
            {
                sageti[1].SetActive(false);
            }
        }
        else
        {
            if (sageti[0].activeSelf)
            {
                sageti[0].SetActive(false);
            }

            if (!sageti[1].activeSelf)
            {
                sageti[1].SetActive(true);
            }
        }

        GameObject capitolInstance;
        if (Application.isEditor && ActionList.currentChapterIndex == -1)
        {
            capitolInstance = capitols[ActionList.currentChapterIndex];
        }
        else
        {
            capitolInstance = capitols[ActionList.currentChapterIndex];
        }

        // `capitols` is indexed directly by the chapter index, so that index must lie within the
        // array.
        capitolInstance.SetActive(true);

        // Only direct children are scanned, and children without an `Element` are ignored.
        foreach (Transform child in capitolInstance.transform)
        {
            Element element = child.gameObject.GetComponent<Element>();
            if (element != null)
            {
                // Any type other than GAME counts as a lesson element.
                if (element.type == CapElementType.GAME)
                {
                    gameElements.Add(element);
                }
                else
                {
                    lessonElements.Add(element);
                }

                MouseEventSystem mouseEvent = element.gameObject.GetOrAddComponent<MouseEventSystem>();
                // Needed so doElementClick also receives DOUBLE_CLICK events.
                mouseEvent.hasDoubleClick = true;
                mouseEvent.MouseEvent += doElementClick;
            }
        }

        SoundManager.getInstance().addSounds(capitolInterfaceSounds, SoundManager.getInstance().getLayerByName("VOICE"));
        // Must come after the loop above, because SelectActive searches the lists it fills.
        SelectActive();

        backButton.GetOrAddComponent<MouseEventSystem>().MouseEvent += handleGoBack;
        playButton.GetOrAddComponent<MouseEventSystem>().MouseEvent += handlePlay;
    }

    private void SelectActive()
    {
        var currentAction = ActionList.currentChapter.CurrentAction;
        if (currentAction == null)
        {
            // With no current action, the one before `currentIndex` is used instead.
            currentAction = ActionList.currentChapter.getActionAt(ActionList.currentChapter.currentIndex - 1);
        }

        if (currentAction == null)
        {
            // With no action at all, the first lesson element is chosen; this needs at least one
            // lesson element.
            ActiveELement = lessonElements[0];
            return;
        }

        if (currentAction.subType == ActionSubType.NON_VISUAL && skipNoneVisual)
        {
            bool hasNext = true;
            while (currentAction.subType == ActionSubType.NON_VISUAL && hasNext)
            {
                // Each step advances the chapter itself and then reads the action at `currentIndex
                // - 1`. If the chapter runs out, the method returns and `ActiveELement` stays
                // unchanged.
                hasNext = ActionList.currentChapter.NextAction();
                if (hasNext)
                {
                    currentAction = ActionList.currentChapter.getActionAt(ActionList.currentChapter.currentIndex - 1);
                }
                else
                {
                    return;
                }
            }
        }

        // The first element whose metadata matches the action's parsed name wins, with lesson
        // elements checked before game elements; if nothing matches, the selection is left as it
        // was.
        foreach (var element in lessonElements)
        {
            if (element.isSameElementMetadata(currentAction.parseName()))
            {
                ActiveELement = element;
                return;
            }
        }

        foreach (var element in gameElements)
        {
            if (element.isSameElementMetadata(currentAction.parseName()))
            {
                ActiveELement = element;
                return;
            }
        }
    }

    private void handleGoBack(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK)
        {
            Navigator.getInstance().LoadLevel("Interface");
        }
    }

    protected virtual void handlePlay(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK)
        {
            // The chapter's current action must be set from the selection before ProccessAction
            // runs it.
            ActionList.currentChapter.setCurrentActionFromElement(ActiveELement);
            ActionList.currentChapter.ProccessAction();
        }
    }

    private void doElementClick(GameObject targetObject, MouseEventType type)
    {
        if (type == MouseEventType.CLICK)
        {
            Element element = targetObject.GetComponent<Element>();

            ActiveELement = element;
        }

        if (type == MouseEventType.DOUBLE_CLICK)
        {
            // A double-click plays the element; it passes CLICK so that handlePlay's type check
            // lets it through.
            handlePlay(targetObject, MouseEventType.CLICK);
        }
    }

    public Element ActiveELement
    {
        get => _activeElement;
        set
        {
            _activeElement = value;
            // Every assignment moves the indicator, even when the same element is set again.
            JumpTo();
        }
    }

    private void JumpTo()
    {
        // The indicator is moved to the element's world position before UpdateIndicator is given
        // the element.
        this.indicator.gameObject.transform.position = ActiveELement.gameObject.transform.position;
        indicator.UpdateIndicator(ActiveELement);
    }

    // Update is called once per frame
    void Update()
    {
    }
}

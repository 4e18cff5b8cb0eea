/*
 * A game ends through MainGameScript.die, which acts once: on success it advances the current
 * chapter, and in either case it raises a START event aimed at CAPITOL. NavigationEventSystem
 * holds that event and makes sure the Navigator exists before raising it; the Navigator,
 * subscribed when first made, loads the Capitol scene. LifeHUD counts lives down and hides one
 * icon per lost life.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using EduUtils.Interface.Events;
using EduUtils.Interface.InterfacePlayList;

namespace EduUtils.Interface
{
    public enum GameState
    {
        FAIL = 0,
        SUCCESS = 1
    }

    public class MainGameScript : MonoBehaviour
    {
        private bool gameOver;

        public void die(int state)
        {
            // Only the first call counts; later ones, whatever their state, do nothing.
            if (gameOver)
            {
                return;
            }
            gameOver = true;
            Debug.Log(state == (int)GameState.SUCCESS ? "GAME OVER: SUCCESS" : "GAME OVER: FAIL");
            // A FAIL skips NextAction but still navigates away.
            if (state == (int)GameState.SUCCESS)
            {
                ActionList.currentChapter.NextAction();
            }
            NavigationEventSystem.getInstance().dispatchNavivigationStartEvent(new NavigationEventParams(
                NavigationEventParams.EventType.START, NavigationEventParams.NavigationTargetType.CAPITOL, ""));
        }
    }

    public class LifeHUD : MonoBehaviour
    {
        public int lives = 3;

        public int decreaseLifes()
        {
            // Lives stop at 0; going from 3 to 2 hides child 2, and with fewer children than lives
            // no icon is hidden. Returns the lives left.
            if (lives > 0)
            {
                lives--;
                if (lives < transform.childCount)
                {
                    transform.GetChild(lives).gameObject.SetActive(false);
                }
            }
            return lives;
        }
    }

    public static class DificultyLevel
    {
        // 0 easy, 1 hard; the host sets it
        public static int SelectedDifficulty { get; set; }
    }

    public class GameCloseButton : MonoBehaviour
    {
    }

    public class LoadingScreen : MonoBehaviour
    {
    }
}

namespace EduUtils.Interface.Events
{
    public class NavigationEventParams
    {
        public enum EventType
        {
            START
        }

        public enum NavigationTargetType
        {
            CAPITOL
        }

        public EventType type;
        public NavigationTargetType target;
        public string targetName;

        public NavigationEventParams(EventType type, NavigationTargetType target, string targetName)
        {
            this.type = type;
            this.target = target;
            this.targetName = targetName;
        }
    }

    public class NavigationEventSystem
    {
        public delegate void NavigationDelegate(NavigationEventParams navigation);

        public event NavigationDelegate NavigationStart;

        private static NavigationEventSystem instance;

        public static NavigationEventSystem getInstance()
        {
            // Made on the first call; every later call returns that same object.
            if (instance == null)
            {
                instance = new NavigationEventSystem();
            }
            return instance;
        }

        public void dispatchNavivigationStartEvent(NavigationEventParams navigation)
        {
            // the Navigator is made when needed and subscribes itself
            EduUtils.Interface.Navigation.Navigator.getInstance();
            // With no subscriber the event is skipped rather than invoked.
            if (NavigationStart != null)
            {
                NavigationStart(navigation);
            }
        }
    }
}

namespace EduUtils.Interface.Navigation
{
    public class Navigator
    {
        private static Navigator instance;

        public static Navigator getInstance()
        {
            if (instance == null)
            {
                instance = new Navigator();
                // Subscribes only when the instance is first made, so the handler is added once
                // however often getInstance runs.
                NavigationEventSystem.getInstance().NavigationStart += instance.handleNavigation;
            }
            return instance;
        }

        private void handleNavigation(NavigationEventParams navigation)
        {
            // Any other type or target is ignored.
            if (navigation.type == NavigationEventParams.EventType.START && navigation.target == NavigationEventParams.NavigationTargetType.CAPITOL)
            {
                LoadLevel("Capitol");
            }
        }

        public void LoadLevel(string sceneName)
        {
            // LoadScene replaces the open scenes, so a scene named Capitol must be in the build.
            SceneManager.LoadScene(sceneName);
        }
    }
}

namespace EduUtils.Interface.CapitolInterface
{
    public enum CapElementType
    {
        LESSON,
        GAME
    }

    // a lesson or game tile on the chapter screen; metadata is the name of its playlist action
    public class Element : MonoBehaviour
    {
        public CapElementType type;
        public string metadata;

        /// <summary>
        /// An exact, case-sensitive match of the action name.
        /// </summary>
        public bool isSameElementMetadata(string actionName)
        {
            return actionName == metadata;
        }
    }

    public class Indicator : MonoBehaviour
    {
        public void UpdateIndicator(Element element)
        {
            // Only logs the element's name.
            Debug.Log("active element: " + element.name);
        }
    }
}

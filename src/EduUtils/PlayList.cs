/*
 * Reads chapters of actions from the embedded resource Playlist.txt and tracks which action of the
 * current chapter is active. ActionList parses the file lazily on first access to currentChapter
 * and picks a chapter by currentChapterIndex. Each Chapter keeps its actions in file order with a
 * cursor. NextAction advances that cursor, and setCurrentActionFromElement moves it to the action
 * whose name matches an Element's metadata. ProccessAction then has the Navigator singleton load
 * that action's scene.
 */
using System;
using System.Collections.Generic;
using System.IO;
using EduUtils.Interface.CapitolInterface;
using EduUtils.Interface.Navigation;

namespace EduUtils.Interface.InterfacePlayList
{
    public enum ActionType
    {
        NONE,
        LESSON,
        GAME
    }

    public enum ActionSubType
    {
        VISUAL,
        NON_VISUAL
    }

    public class ChapterAction
    {
        public string name;
        public ActionType type;
        public ActionSubType subType;
        public string scene;

        public string parseName()
        {
            return name;
        }
    }

    public class Chapter
    {
        public List<ChapterAction> actions = new List<ChapterAction>();

        // points one past the current action
        public int currentIndex = 1;

        public ChapterAction CurrentAction
        {
            // currentIndex is one past the action, so the initial value 1 yields actions[0]. Any
            // index outside the list yields null instead of throwing.
            get { return getActionAt(currentIndex - 1); }
        }

        public ChapterAction getActionAt(int index)
        {
            return index >= 0 && index < actions.Count ? actions[index] : null;
        }

        /// <summary>
        /// With 3 actions and currentIndex 3, the call moves the cursor to 4 and returns false. The
        /// cursor stays past the end until it is set again.
        /// </summary>
        public bool NextAction()
        {
            currentIndex++;
            return CurrentAction != null;
        }

        public void setCurrentActionFromElement(Element element)
        {
            // The first matching action wins. With no match the cursor is left where it was.
            for (int i = 0; i < actions.Count; i++)
            {
                if (element.isSameElementMetadata(actions[i].parseName()))
                {
                    currentIndex = i + 1;
                    return;
                }
            }
        }

        public void ProccessAction()
        {
            Navigator.getInstance().LoadLevel(CurrentAction.scene);
        }
    }

    public static class ActionList
    {
        private static List<Chapter> chapters;

        public static int currentChapterIndex { get; set; }

        public static Chapter currentChapter
        {
            // Indexes the list directly, so currentChapterIndex must lie between 0 and the chapter
            // count minus one. It starts at 0.
            get { return Chapters[currentChapterIndex]; }
        }

        private static List<Chapter> Chapters
        {
            get
            {
                if (chapters == null)
                {
                    chapters = Load();
                }
                return chapters;
            }
        }

        // Playlist.txt: "chapter" starts a chapter; then one action a line: name type subType scene
        private static List<Chapter> Load()
        {
            List<Chapter> result = new List<Chapter>();
            using (StreamReader reader = new StreamReader(typeof(ActionList).Assembly.GetManifestResourceStream("Playlist.txt")))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    // Runs of spaces and tabs separate fields, so blank lines give no fields and
                    // are skipped like lines starting with #.
                    string[] f = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    if (f.Length == 0 || f[0].StartsWith("#"))
                    {
                        continue;
                    }
                    if (f[0] == "chapter")
                    {
                        result.Add(new Chapter());
                        continue;
                    }
                    ChapterAction action = new ChapterAction();
                    action.name = f[0];
                    // Enum.Parse is case-sensitive here, so the type and subType fields must be
                    // written as the members, e.g. GAME and NON_VISUAL. Fields after the fourth
                    // are ignored.
                    action.type = (ActionType)Enum.Parse(typeof(ActionType), f[1]);
                    action.subType = (ActionSubType)Enum.Parse(typeof(ActionSubType), f[2]);
                    action.scene = f[3];
                    // An action joins the most recently opened chapter, so each chapter line must
                    // come before its actions.
                    result[result.Count - 1].actions.Add(action);
                }
            }
            return result;
        }
    }
}

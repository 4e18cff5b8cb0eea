/*
 * Builds the chapter-select screen: two arrows, back and play buttons, an indicator and a voice
 * clip. It then builds one inactive object per chapter, holding an Element box for each action. To
 * read the actions of all three chapters, it switches ActionList.currentChapterIndex in turn.
 */
using UnityEngine;
using EduUtils.Interface.CapitolInterface;
using EduUtils.Interface.InterfacePlayList;
using static Build;

public static partial class Scenes
{
    // BrarilinCapitolInterface.cs: one chapter object per playlist chapter, an Element per action, named after it.
    public static void Capitol()
    {
        Camera();
        var screen = Go("Capitol").Add<BrarilinCapitolInterface>();
        screen.sageti = new[] { Box("arrow0", null, -8, 0), Box("arrow1", null, 8, 0) };
        screen.backButton = Box("back", null, -8, -4);
        screen.playButton = Box("play", null, 8, -4);
        screen.indicator = Go("indicator").Add<Indicator>();
        screen.indicator.gameObject.Art();
        screen.capitolInterfaceSounds = new[] { Clip("chapterVoice", 2) };
        screen.capitols = new GameObject[3];
        // Saved here and restored after the loop, so the chapter chosen at start survives the
        // build.
        int shown = ActionList.currentChapterIndex;
        for (int c = 0; c < 3; c++)
        {
            ActionList.currentChapterIndex = c;
            GameObject chapter = Go("chapter" + c);
            var actions = ActionList.currentChapter.actions;
            for (int i = 0; i < actions.Count; i++)
            {
                // Three elements per row, three units apart: action 4 goes to x -6 + 3 = -3, y 2 -
                // 2 = 0.
                var element = Box(actions[i].name, chapter, -6 + 3 * (i % 3), 2 - 2 * (i / 3)).Add<Element>();
                // Any action type other than GAME becomes a LESSON element.
                element.type = actions[i].type == ActionType.GAME ? CapElementType.GAME : CapElementType.LESSON;
                element.metadata = actions[i].parseName();
            }
            chapter.SetActive(false);
            screen.capitols[c] = chapter;
        }
        ActionList.currentChapterIndex = shown;
    }
}

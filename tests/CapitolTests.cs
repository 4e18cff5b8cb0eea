using UnityEngine;
using EduUtils.Interface.InterfacePlayList;
using Xunit;

public class CapitolTests
{
    static void IndicatorOn(string element)
    {
        Assert.Equal(Play.Find("chapter0/" + element).transform.position, Play.Find("indicator").transform.position);
    }

    [Fact]
    public void ChapterScreenPlaysTheChosenGameAndComesBackOnTheNextOne()
    {
        ActionList.currentChapterIndex = 0;
        ActionList.currentChapter.currentIndex = 1;
        Play.Start("Capitol");
        IndicatorOn("Lesson1");
        Play.Click("chapter0/MemoryGame");
        IndicatorOn("MemoryGame");
        Play.Click("play");
        Assert.Equal("MemoryGame", Application.loadedLevelName);

        MemoryGameTests.PlayToEnd();
        Assert.True(Play.Until(() => Application.loadedLevelName == "Capitol" && Play.Find("chapter0") != null, 1));
        IndicatorOn("Crush");
        Assert.Empty(Play.Exceptions);
    }
}

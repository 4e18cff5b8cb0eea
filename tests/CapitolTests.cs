/*
 * Checks the chapter screen's indicator and a full round trip through MemoryGame. With chapter 0
 * at index 1, the indicator starts on Lesson1 and moves to the game that is clicked. After
 * MemoryGameTests.PlayToEnd, Capitol loads again with the indicator on Crush and none of the
 * game's looping sounds still playing.
 */
using UnityEngine;
using EduUtils.Interface.InterfacePlayList;
using Xunit;

public class CapitolTests
{
    static void IndicatorOn(string element)
    {
        // The world positions are compared exactly, so the indicator must be placed at the
        // element's position, not just near it.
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

        Assert.True(Play.Until(() => Play.Find("SoundManager") != null, 1));
        AudioSource[] sounds = Play.Find("SoundManager").GetComponents<AudioSource>();
        // The AudioSource array is kept across the scene change. Later, entries that Unity reports
        // as null because they were destroyed are allowed, but none of the sources may still be
        // playing.
        Assert.Contains(sounds, s => s.loop && s.isPlaying);

        MemoryGameTests.PlayToEnd();
        Assert.True(Play.Until(() => Application.loadedLevelName == "Capitol" && Play.Find("chapter0") != null, 1));
        Assert.DoesNotContain(sounds, s => s != null && s.isPlaying);
        IndicatorOn("Crush");
        Assert.Empty(Play.Exceptions);
    }
}

/*
 * Plays NumbersForHouses, where numbered circles must be sent to bubbles in order. Shown gathers
 * up to ten objects of one kind, sorted left to right. Number reads a circle's value from its
 * ObjectSequence child index, and At says whether two objects share a position. The bubbles are
 * filled from left to right in click order.
 */
using System.Linq;
using UnityEngine;
using EduUtils.Visual;
using Xunit;

public class NumbersForHousesTests
{
    static GameObject[] Shown(string kind)
    {
        return Enumerable.Range(0, 10).Select(i => Play.Find(kind + i)).Where(g => g != null).OrderBy(g => g.transform.position.x).ToArray();
    }

    static uint Number(GameObject circle) { return circle.GetComponent<ObjectSequence>().CurrentChildIndex; }

    static bool At(GameObject go, GameObject place) { return Vector3.Distance(go.transform.position, place.transform.position) < 0.01f; }

    [Fact]
    public void PlayerFillsTheBubblesCountingUpEasyAndDownHard()
    {
        foreach (bool hard in new[] { false, true })
        {
            Play.Start("NumbersForHouses", hard);
            GameObject[] circles = Shown("circle"), bubbles = Shown("bubble");
            Assert.Equal(hard ? 10 : 5, circles.Length);
            Assert.Equal(circles.Length, bubbles.Length);
            // Easy mode counts up by circle number, and hard mode counts down.
            var order = hard ? circles.OrderByDescending(Number) : circles.OrderBy(Number);
            int k = 0;
            foreach (GameObject circle in order)
            {
                Assert.False(Play.Over);
                Assert.Equal(3, Play.Lives);
                Play.Click(circle);
                // The k-th clicked circle must reach the k-th bubble from the left within 3
                // seconds.
                GameObject bubble = bubbles[k++];
                Assert.True(Play.Until(() => At(circle, bubble), 3));
            }
            Assert.True(Play.Until(() => Play.Over, 1));
            Assert.Equal("SUCCESS", Play.Result);
            Assert.Equal(circles.Length, Play.Sounds.Count(s => s == "goodFX"));
            Assert.Empty(Play.Exceptions);
        }
    }

    [Fact]
    public void WrongCirclesCostTheLivesAndTheGame()
    {
        Play.Start("NumbersForHouses");
        GameObject[] circles = Shown("circle").OrderBy(Number).ToArray();
        Vector3 start = circles[2].transform.position;
        Play.Click(circles[2]);
        // circles[2] is out of turn. Clicking it twice must leave it in place and cost one life,
        // not two.
        Play.Click(circles[2]);
        Play.Wait(1);
        Assert.Equal(start, circles[2].transform.position);
        Assert.Equal(2, Play.Lives);
        Play.Click(circles[0]);
        Assert.True(Play.Until(() => At(circles[0], Shown("bubble")[0]), 3));
        // Once circles[0] is placed, circles[2] is still out of turn and costs a second life.
        // Clicking circles[3] then ends the game, with only two badFX heard in all.
        Play.Click(circles[2]);
        Assert.Equal(1, Play.Lives);
        Assert.False(Play.Over);
        Play.Click(circles[3]);
        Assert.Equal("FAIL", Play.Result);
        Assert.Equal(2, Play.Sounds.Count(s => s == "badFX"));
        Assert.Empty(Play.Exceptions);
    }
}

/*
 * Plays MainTooth by sorting foods into a good zone and a bad zone. Foods splits the twenty food
 * objects by their ObjectSequence frame, and Wants reads the number a zone's counter shows from
 * the name of its current child. Put clicks the food and then the zone, and reports success when
 * the food ends within 2.5 units of the zone one second later.
 */
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class MainToothTests
{
    static GameObject[] Foods(bool healthy)
    {
        return Enumerable.Range(0, 20).Select(i => Play.Find("food" + i))
            .Where(f => f.GetComponent<ObjectSequence>().CurrentChildIndex < 13 == healthy).ToArray();
    }

    // The number a zone shows.
    static int Wants(string count) { return int.Parse(Play.Find(count).GetComponent<ObjectSequence>().CurrentChild.name); }

    // Clicks the food, then the zone; true if the food went into the zone.
    static bool Put(GameObject food, string zone)
    {
        Vector3 at = Play.Find(zone).transform.position;
        Play.Click(food);
        Play.Click(zone);
        Play.Wait(1);
        return Vector3.Distance(food.transform.position, at) < 2.5f;
    }

    [Fact]
    public void PlayerFillsBothZonesThreeRounds()
    {
        Play.Start("MainTooth", true);
        for (int round = 0; round < 3; round++)
        {
            // Every round waits 2.2 seconds before it reads the foods and the counts.
            Play.Wait(2.2f);
            GameObject[] healthy = Foods(true), sweet = Foods(false);
            int good = Wants("goodCount"), bad = Wants("badCount");
            if (round == 0)
            {
                // A healthy food put in the bad zone must stay out of it and cost life2.
                Assert.False(Put(healthy[0], "badSpace"));
                Assert.Null(Play.Find("life2"));
            }
            // Exactly as many foods as each zone shows are placed, and every one of them must
            // land.
            Assert.All(healthy.Take(good), f => Assert.True(Put(f, "goodSpace")));
            Assert.All(sweet.Take(bad), f => Assert.True(Put(f, "badSpace")));
            Assert.False(Play.Over);
            // Waits before the next round, and the game must still be running at this point.
            Play.Wait(3);
        }
        Assert.True(Play.Until(() => Play.Over, 1));
        Assert.Equal("SUCCESS", Play.Result);
        Assert.Empty(Play.Exceptions);
    }

    [Fact]
    public void ThreeWrongZonesLoseTheGame()
    {
        Play.Start("MainTooth");
        Play.Wait(2.2f);
        GameObject sweet = Foods(false)[0];
        for (int i = 0; i < 3; i++)
        {
            Assert.False(Play.Over);
            // The same sweet food goes to the wrong zone three times, and the third attempt must
            // end the game at once.
            Assert.False(Put(sweet, "goodSpace"));
        }
        Assert.Equal("FAIL", Play.Result);
        Assert.Empty(Play.Exceptions);
    }
}

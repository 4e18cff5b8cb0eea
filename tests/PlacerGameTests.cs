/*
 * Plays PlacerGame. The voice names an object, then either a direction from the last placed object
 * or an area. Listen waits for two new voice clips, counted through the static heard field that
 * each test resets after Start. FreeCells lists the empty grid cells, and Fits tests a cell
 * against the question. ToTheAreaQuestion answers the five direction questions and returns the
 * sixth, which is the area question.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlacerGameTests
{
    /// <summary>
    /// The number of voice clips already consumed, shared by both tests.
    /// </summary>
    static int heard;

    /// <summary>
    /// Voice clips are all sounds except "bg" and those whose names end in FX.
    /// </summary>
    static string[] Voice { get { return Play.Sounds.Where(s => s != "bg" && !s.EndsWith("FX")).ToArray(); } }

    // Waits for the next question and for the voice to end: { object, "DIRECTION_lastObject" or area }.
    static string[] Listen()
    {
        Assert.True(Play.Until(() => Voice.Length >= heard + 2, 10));
        heard = Voice.Length;
        Play.Wait(1.1f);
        // The last two clips are the object and the question.
        return Voice.Skip(heard - 2).ToArray();
    }

    static Transform[] FreeCells()
    {
        // Cells are grandchildren of grid, one level down per row, and a cell with any child
        // counts as taken.
        return Play.Find("grid").transform.Cast<Transform>().SelectMany(row => row.Cast<Transform>()).Where(c => c.childCount == 0).ToArray();
    }

    // Whether the cell answers a question: a direction from the object last placed, or an area's columns.
    static bool Fits(string question, Transform cell)
    {
        GameObject area = Play.Find(question);
        // An area question names a scene object, and any cell within 1.5 of it in x fits.
        if (area != null) return Mathf.Abs(cell.position.x - area.transform.position.x) < 1.5f;
        int cut = question.LastIndexOf('_');
        // Otherwise the text is split at the last underscore, so "TO_LEFT_x" gives the direction
        // "TO_LEFT" and the object "x".
        string dir = question.Substring(0, cut);
        Vector3 d = cell.position - Play.Find(question.Substring(cut + 1)).transform.position;
        bool column = Mathf.Abs(d.x) < 0.5f;
        // ABOVE and BELOW need the same column, with x within 0.5. TO_LEFT and any other direction
        // compare x only, and need a gap of more than 0.5.
        return dir == "ABOVE" ? column && d.y > 0 : dir == "BELOW" ? column && d.y < 0 : dir == "TO_LEFT" ? d.x < -0.5f : d.x > 0.5f;
    }

    static void Place(string thing, Transform cell, bool cellFirst = false)
    {
        Play.Click(cellFirst ? cell.gameObject : Play.Find(thing));
        Play.Click(cellFirst ? Play.Find(thing) : cell.gameObject);
    }

    // Answers the five direction questions right (object or cell first); the area question.
    static string[] ToTheAreaQuestion(int seed)
    {
        Play.Start("PlacerGame", seed: seed);
        heard = 0;
        for (int q = 0; q < 5; q++)
        {
            string[] asked = Listen();
            Transform cell = FreeCells().First(c => Fits(asked[1], c));
            // Odd-numbered questions click the cell first; even-numbered ones click the object
            // first.
            Place(asked[0], cell, q % 2 == 1);
            Assert.True(Play.Until(() => Vector3.Distance(Play.Find(asked[0]).transform.position, cell.position) < 0.01f, 3));
        }
        return Listen();
    }

    // An area of the first two columns (its marker left of the middle, as seed 2 asks) refuses the middle column (x 0).
    [Fact]
    public void PlayerPutsEachAskedObjectWhereTheVoiceSaysButNotInTheMiddleColumn()
    {
        string[] asked = ToTheAreaQuestion(2);
        Assert.True(Play.Find(asked[1]).transform.position.x < 0);
        // A cell in the middle column must be refused with badFX.
        Place(asked[0], FreeCells().First(c => Mathf.Abs(c.position.x) < 0.5f));
        Assert.Equal("badFX", Play.Sounds.Last());
        Place(asked[0], FreeCells().First(c => Fits(asked[1], c)));
        Assert.True(Play.Until(() => Play.Over, 5));
        Assert.Equal("SUCCESS", Play.Result);
        Assert.Empty(Play.Exceptions);
    }

    [Fact]
    public void WrongObjectsOrCellsCostTheLives()
    {
        Play.Start("PlacerGame");
        heard = 0;
        string[] asked = Listen();
        Play.Click("replay");
        Assert.Equal(asked, Listen());
        // Picks some other active root object below y = -4.
        string other = StandIn.Roots.First(g => g.activeInHierarchy && g.transform.position.y < -4 && g.name != asked[0]).name;
        for (int i = 0; i < 3; i++)
        {
            Assert.False(Play.Over);
            string thing = i == 1 ? asked[0] : other;
            // Round 1 puts the asked object in a cell that does not fit. Rounds 0 and 2 put the
            // other object in a cell that does fit.
            Place(thing, FreeCells().First(c => Fits(asked[1], c) != (i == 1)));
            // After each of the first two wrong moves, the object must be left with no parent,
            // meaning it is not in a cell.
            if (i < 2) Assert.Null(Play.Find(thing).transform.parent);
        }
        Assert.True(Play.Until(() => Play.Over, 2));
        Assert.Equal("FAIL", Play.Result);
        Assert.Empty(Play.Exceptions);
    }
}

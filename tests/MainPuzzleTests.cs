/*
 * Plays the MainPuzzle scene. A voice names one of four numbered pictures, the player clicks that
 * picture, and its pieces must then be clicked onto their places on the level board. Listen counts
 * voice clips through the caller's heard counter, so each call waits for a new clip and returns
 * its name. Both tests start that counter at 0.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MainPuzzleTests
{
    /// <summary>
    /// Voice clips are the sounds whose names start with "picture".
    /// </summary>
    static int Voices { get { return Play.Sounds.Count(s => s.StartsWith("picture")); } }

    // Waits for the voice to name a picture and to end; the picture's name ("picture4" -> "4").
    static string Listen(ref int heard)
    {
        int before = heard;
        Assert.True(Play.Until(() => Voices > before, 10));
        heard = Voices;
        Play.Wait(1.6f);
        return Play.Sounds.Last(s => s.StartsWith("picture")).Substring(7);
    }

    static GameObject[] Shown(System.Func<string, bool> name)
    {
        // Keeps root objects that are active in the hierarchy and whose names pass the filter. A
        // filter built on int.TryParse picks out the numbered pictures.
        return StandIn.Roots.Where(g => g.activeInHierarchy && name(g.name)).ToArray();
    }

    [Fact]
    public void PlayerPicksTheNamedPictureAndPutsItsPiecesBackThreeTimes()
    {
        Play.Start("MainPuzzle");
        int heard = 0;
        int[] count = { 4, 6, 9 };
        for (int level = 0; level < 3; level++)
        {
            string named = Listen(ref heard);
            // Exactly four numbered pictures must be on show at every level.
            Assert.Equal(4, Shown(n => int.TryParse(n, out int i)).Length);
            if (level == 0)
            {
                Play.Click("reloadSound");
                // reloadSound must replay the same name, which Listen reads as a new clip past
                // heard.
                Assert.Equal(named, Listen(ref heard));
            }
            Play.Click(named);
            GameObject[] pieces = null;
            Assert.True(Play.Until(() => (pieces = Shown(n => n.StartsWith("pic" + named + "_piece"))).Length > 0, 5));
            // Levels 1 to 3 split the picture into 4, 6 and 9 pieces.
            Assert.Equal(count[level], pieces.Length);
            Play.Wait(0.5f);
            foreach (GameObject piece in pieces)
            {
                // For a one-character picture name, "pic4_piece" is 10 characters long, so
                // Substring(10) leaves the piece suffix. For example, "pic4_piece2" pairs with
                // "level1_place_2".
                GameObject place = Play.Find("level" + (level + 1) + "_place_" + piece.name.Substring(10));
                // Each piece must start more than one unit away from its place.
                Assert.True(Vector3.Distance(place.transform.position, piece.transform.position) > 1);
                Play.Click(piece);
                if (piece == pieces[0])
                {
                    // On the first piece, clicking the place that belongs to the second piece must
                    // be refused with badFX.
                    Play.Click(pieces[1].name.Replace("pic" + named + "_piece", "level" + (level + 1) + "_place_"));
                    Assert.Equal("badFX", Play.Sounds.Last());
                }
                Play.Click(place);
                Play.Wait(0.3f);
                Assert.True(Vector3.Distance(place.transform.position, piece.transform.position) < 0.01f);
                if (piece == pieces[0])
                {
                    // Clicking a place that is already filled must also give badFX.
                    Play.Click(place);
                    Assert.Equal("badFX", Play.Sounds.Last());
                }
            }
        }
        Assert.True(Play.Until(() => Play.Over, 5));
        Assert.Equal("SUCCESS", Play.Result);
        Assert.Empty(Play.Exceptions);
    }

    [Fact]
    public void ThreeWrongPicturesLoseTheGame()
    {
        Play.Start("MainPuzzle");
        int heard = 0;
        string named = Listen(ref heard);
        GameObject[] wrong = Shown(n => int.TryParse(n, out int i) && n != named);
        for (int i = 0; i < 3; i++)
        {
            // Lives read 3, 2 and 1 before each wrong click. After the third click the game must
            // end within 2 seconds.
            Assert.Equal(3 - i, Play.Lives);
            Play.Click(wrong[i]);
        }
        Assert.True(Play.Until(() => Play.Over, 2));
        Assert.Equal("FAIL", Play.Result);
        Assert.Empty(Play.Exceptions);
    }
}

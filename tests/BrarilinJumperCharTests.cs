/*
 * Drives the BrarilinJumperChar scene through the Play and Host helpers, starting each test with
 * Bounce and then following the character's height and horizontal position. One test steers the
 * character with arrow clicks and keys until the game ends with SUCCESS and a run of good sounds.
 * The other leaves the character unsteered and checks that a ghost clone rises from the cloud
 * before the game ends with FAIL.
 */
using UnityEngine;
using EduUtils.Visual;
using Xunit;

public class BrarilinJumperCharTests
{
    static Transform Character { get { return Play.Find("character").transform; } }

    // Clicks the trampoline: it shows its second frame and the on-screen arrows come up.
    static void Bounce()
    {
        Play.Start("BrarilinJumperChar");
        Assert.Null(Play.Find("rightArrow"));
        Play.Click("tramboline");
        Assert.Equal(1u, Play.Find("tramboline/sprite").GetComponent<ObjectSequence>().CurrentChildIndex);
        Assert.NotNull(Play.Find("leftArrow"));
        Assert.NotNull(Play.Find("rightArrow"));
    }

    [Fact]
    public void PlayerSteersFromStarToStarUpToTheHat()
    {
        Bounce();
        Assert.True(Play.Until(() => Character.position.y > 0, 2));
        // An unsteered character stays at x 0, as the ghost test shows, so six clicks moving it to
        // x 3 means each click shifts it by half a unit.
        for (int i = 0; i < 6; i++) Play.Click("rightArrow");
        Assert.Equal(3, Character.position.x, 2);
        Assert.True(Play.Until(() => Character.position.y > 4, 2));
        // Holding A for 0.24 s takes the character from x 3 to x -3, six units; holding the right
        // arrow for half that time at the last height steers it onto the hat.
        Host.Key(0.24f, KeyCode.A);
        Assert.Equal(-3, Character.position.x, 2);
        Assert.True(Play.Until(() => Character.position.y > 8, 2));
        Host.Key(0.12f, KeyCode.RightArrow);
        Assert.True(Play.Until(() => Play.Over, 2));
        Assert.Equal("SUCCESS", Play.Result);
        // The [1..] range skips the first recorded sound; after that come the trampoline click and
        // three goodFX.
        Assert.Equal(new[] { "clickFX", "goodFX", "goodFX", "goodFX" }, Play.Sounds[1..]);
        Assert.Empty(Play.Exceptions);
    }

    [Fact]
    public void CharacterThatIsNotSteeredHitsTheCloudAndAGhostRises()
    {
        Bounce();
        GameObject ghost = null;
        Assert.True(Play.Until(() => (ghost = Play.Find("ghost(Clone)")) != null, 3));
        Assert.Equal(0, ghost.transform.position.x, 2);
        // The ghost appears where the character met the cloud, at some height between 2 and 4, and
        // one second later it must be more than 5 units above that point.
        float hit = ghost.transform.position.y;
        Assert.True(hit > 2 && hit < 4);
        Assert.Equal("badFX", Play.Sounds[^1]);
        Play.Wait(1);
        Assert.True(ghost.transform.position.y > hit + 5);
        // One second after the hit the game is still running, and it must end within 1.5 s more.
        Assert.False(Play.Over);
        Assert.True(Play.Until(() => Play.Over, 1.5f));
        Assert.Equal("FAIL", Play.Result);
        Assert.Empty(Play.Exceptions);
    }
}

using UnityEngine;
using static Build;

public static partial class Scenes
{
    // NumbersForHouses.cs: ten numbered circles (a sequence of the numbers 0..9)
    // below, ten bubbles (the houses' numbers go there) on ten rocks above; easy keeps the middle five.
    public static void NumbersForHouses()
    {
        Camera();
        GameObject prefabs = Prefabs();
        var game = Go("NumbersForHouses").Add<NumbersForHouses>();
        game.bubbles = new Transform[10];
        game.rocks = new Transform[10];
        for (int i = 0; i < 10; i++)
        {
            // Columns run from -8.1 to 8.1 in steps of 1.8; circle, rock and bubble i share column
            // i.
            float x = -8.1f + 1.8f * i;
            var circle = Seq("circle" + i, null, x, -3, 10);
            // Circles are 1.2 wide in columns 1.8 apart, which leaves a 0.6 gap, so a tap never
            // hits two.
            circle.gameObject.Add<CircleCollider2D>().radius = 0.6f;
            // karikaNr is not sized here, so it must already hold ten entries.
            game.karikaNr[i] = circle.transform;
            game.rocks[i] = Go("rock" + i, null, x, 1.6f).transform;
            game.rocks[i].gameObject.Art();
            game.bubbles[i] = Go("bubble" + i, null, x, 3).transform;
            game.bubbles[i].gameObject.Art();
            game.bubbles[i].gameObject.Add<_2dxFX_Color>();
        }
        game.effectPre = Effect("stars", prefabs);
        game.lifeHUD = Lives();
        game.bg = Clip("bg", 30);
        game.goodFX = Clip("goodFX");
        game.badFX = Clip("badFX");
        game.clickFX = Clip("clickFX", 0.2f);
    }
}

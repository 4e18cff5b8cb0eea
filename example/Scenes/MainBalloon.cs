/*
 * Builds the balloon-counting game for two characters, each built by the same loop body. Each gets
 * a three-frame sequence, a hand point, ten balloons with a LineRenderer, and plus and minus
 * buttons. The balloons go into arrays that the game component already holds. Shared check and
 * reload buttons, three effects, six voice clips and a life display complete it.
 */
using UnityEngine;
using static Build;

public static partial class Scenes
{
    // Scripts/Game/Balloon/MainGameScripts/MainBalloon.cs: nano on the left, brarilin on the right, ten balloons
    // above each (on strings to their hands), plus and minus buttons under each, check and reload buttons.
    // The voice clips are named after what they ask: fewer / asMany / more _ the one who holds the balloons.
    public static void MainBalloon()
    {
        Camera();
        GameObject prefabs = Prefabs();
        var game = Go("MainBalloon").Add<MainBalloon>();
        string[] who = { "nano", "brarilin" };
        for (int c = 0; c < 2; c++)
        {
            // Index 0 is nano on the left at x -5, and index 1 is brarilin at x 5.
            float x = c == 0 ? -5 : 5;
            GameObject character = Seq(who[c], null, x, -2, 3).gameObject;
            // Only nano's hand point carries a suffix, and the same name goes into the matching
            // finishPoint field.
            GameObject hand = Go(c == 0 ? "finishPointNano" : "finishPoint", null, x + 1, -1.5f);
            GameObject balloons = Go(who[c] + "Balloons");
            // This aliases the game's own array, so the writes below fill balloonNano or
            // balloonBrarilin directly. Each array must already exist with ten slots.
            Transform[] set = c == 0 ? game.balloonNano : game.balloonBrarilin;
            for (int i = 0; i < 10; i++)
            {
                // Two rows of five: for nano, balloon 7 goes to (-5 - 2 + 2, 1.5 + 1.5) = (-5, 3).
                GameObject balloon = Go("balloon" + i, balloons, x - 2 + i % 5, 1.5f + 1.5f * (i / 5));
                balloon.Art();
                balloon.Add<LineRenderer>();
                set[i] = balloon.transform;
            }
            GameObject plus = Box(c == 0 ? "pluszNanoB" : "pluszBrarilinB", null, x - 1, -4.3f);
            GameObject minus = Box(c == 0 ? "minuszNanoB" : "minuszBrarilinB", null, x + 1, -4.3f);
            if (c == 0)
            {
                game.nano = character;
                game.finishPointNano = hand;
                game.pluszNanoB = plus;
                game.minuszNanoB = minus;
            }
            else
            {
                game.brarilin = character;
                game.finishPoint = hand;
                game.pluszBrarilinB = plus;
                game.minuszBrarilinB = minus;
            }
        }
        game.checkButt = Box("checkButt", null, 0, -4.3f);
        game.reloadSound = Box("reloadSound", null, 8, 4);
        game.poffEffect = Effect("poff", prefabs);
        game.showEffect = Effect("showBrarilin", prefabs);
        game.showNanoEff = Effect("showNano", prefabs);
        string[] asks = { "fewer", "asMany", "more" };
        // The remainder picks the question and the quotient picks the character, so index 4 is
        // "asMany_brarilin". hangok needs six slots.
        for (int i = 0; i < 6; i++)
        {
            game.hangok[i] = Clip(asks[i % 3] + "_" + who[i / 3], 2);
        }
        game.bg = Clip("bg", 30);
        game.goodFX = Clip("goodFX");
        game.badFX = Clip("badFX");
        game.baloonPopFX = Clip("baloonPopFX", 0.3f);
        game.clickFX = Clip("clickFX", 0.2f);
        game.lifeHUD = Lives();
    }
}

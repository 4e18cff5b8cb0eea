using UnityEngine;
using EduUtils.Visual;
using static Build;

public static partial class Scenes
{
    // BubbleMatch.cs with Bubble: bubbles of nine kinds (0..3 and 4..7 grow by
    // merging, 8 is the final one) rise from below; two merging bubbles zapp. A bubble's collider is half the
    // game's least distance between two resting bubbles, so that resting bubbles never overlap.
    public static void BubbleMatch()
    {
        Camera();
        GameObject prefabs = Prefabs();
        var game = Go("BubbleMatch").Add<BubbleMatch>();
        // Nine frames, one per kind 0..8; the game sets a bubble's kind through CurrentChildIndex
        // on this sequence.
        ObjectSequence bubble = Seq("bubble", prefabs, 0, 0, 9);
        // 0.2 is half the game's default minDistanceBetween2 of 0.4; change the two together.
        bubble.gameObject.Add<CircleCollider2D>().radius = 0.2f;
        bubble.gameObject.Add<Bubble>();
        game.bubblePrefab = bubble.gameObject;
        game.ZappPrefab = Effect("zapp", prefabs, 0.5f);
        game.bg = Clip("bg", 30);
        game.goodFX = Clip("goodFX");
        game.badFX = Clip("badFX");
        game.clickFX = Clip("clickFX", 0.2f);
    }
}

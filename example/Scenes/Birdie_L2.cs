using UnityEngine;
using EduUtils.Common;
using EduUtils.Interface;
using static Build;

public static partial class Scenes
{
    // c4g3a2/BirdieControler.cs with MapMover: the bird falls, a click lifts it; the map scrolls left with
    // gates (a gate sits at its gap, between a top and a bottom pipe); pipes and ground are triggers. The map
    // starts near its end (x -100 of -134.1) for a short run; the bird sits where its flight path off begins
    // (0, 0). The name's digit at index 8 is the lesson.
    public static void Birdie_L2()
    {
        Camera().gameObject.Add<EDUCam>();
        GameObject bird = Go("bird");
        bird.Art();
        bird.Add<Rigidbody2D>();
        bird.Add<BoxCollider2D>().size = new Vector2(0.8f, 0.6f);
        var game = bird.Add<BirdieControler>();
        game.animator = bird.Add<Animator>();
        game.animator.enabled = false;
        StandIn.AddClip(game.animator, "fall", 1, (1f, "endGameBadAnimDone"));
        game.forceToAdd = 200;
        game.bg = Clip("bg", 30);
        game.badFX = Clip("badFX");
        game.goodFX = Clip("goodFX");

        var map = Go("map", null, -100, 0).Add<MapMover>();
        map.bird = game;
        float[] gaps = { 1, -1.5f, 1.5f, -0.5f };
        for (int k = 0; k < gaps.Length; k++)
        {
            float x = 5 + 6 * k;
            GameObject gate = Go("gate" + k, map.gameObject, x, gaps[k]);
            BirdieObstacle("top", gate, x, gaps[k] + 6.5f, 1, 10);
            BirdieObstacle("bottom", gate, x, gaps[k] - 6.5f, 1, 10);
        }
        BirdieObstacle("ground", null, 0, -5.5f, 20, 1);

        GameObject close = Box("closeButton", null, 8.3f, 4.5f, 0.6f, 0.6f);
        close.transform.position = new Vector3(8.3f, 4.5f, -1);
        close.Add<GameCloseButton>();
    }

    static void BirdieObstacle(string name, GameObject parent, float x, float y, float w, float h)
    {
        Box(name, parent, x, y, w, h).GetComponent<BoxCollider2D>().isTrigger = true;
    }
}

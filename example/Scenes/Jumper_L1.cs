using UnityEngine;
using EduUtils.Common;
using EduUtils.Interface;
using static Build;

public static partial class Scenes
{
    // JumperPlayer.cs with Platform and VanishingPlatform: one-way platforms 21 apart up to the level top
    // (y 85): the start, a vanishing one and a still one above it, one moving between minX and maxX, the
    // final one. The player's jump clip sends addJumpForce, the land clip doneLand. The close button and
    // the progress bar are on the camera. The scene name has the lesson digit at index 8.
    public static void Jumper_L1()
    {
        Camera camera = Camera();
        camera.gameObject.Add<EDUCam>();
        Box("close", camera.gameObject, -8, 4.5f).Add<GameCloseButton>();
        GameObject bar = Go("bar", Go("progress", camera.gameObject, 8, 0), 8, -4);
        bar.Art();

        JumperPlatform<Platform>(0);
        var vanishing = JumperPlatform<VanishingPlatform>(1);
        vanishing.effector = vanishing.GetComponent<PlatformEffector2D>();
        vanishing.leaf = Go("leaf", vanishing.gameObject, 0, 20.5f);
        vanishing.leaf.Art();
        JumperPlatform<Platform>(2);
        Platform moving = JumperPlatform<Platform>(3);
        moving.isMoving = true;
        moving.minX = -4;
        moving.maxX = 4;
        moving.speed = 8;
        JumperPlatform<Platform>(4).isFinal = true;

        GameObject player = Go("player", null, 0, 0.35f);
        player.Art();
        player.Add<BoxCollider2D>().size = new Vector2(0.8f, 1.2f);
        player.Add<Rigidbody2D>();
        var animator = player.Add<Animator>();
        StandIn.AddClip(animator, "idle", 1);
        StandIn.AddClip(animator, "jump", 0.3f, (0.1f, "addJumpForce"));
        StandIn.AddClip(animator, "fall", 0.5f);
        StandIn.AddClip(animator, "land", 0.2f, (0.2f, "doneLand"));
        var game = player.Add<JumperPlayer>();
        game.jumpForce = 1050;
        game.animator = animator;
        game.bar = bar.transform;
        game.bg = Clip("bg", 30);
        game.jumpFX = Clip("jumpFX");
        game.tadaFX = Clip("tadaFX", 1);
    }

    // Platform n: a one-way 3 x 0.5 box at x 0 whose top is 21 n - 0.25.
    static T JumperPlatform<T>(int n) where T : Platform
    {
        GameObject go = Box("platform" + n, null, 0, 21 * n - 0.5f, 3, 0.5f);
        go.Add<PlatformEffector2D>();
        return go.Add<T>();
    }
}

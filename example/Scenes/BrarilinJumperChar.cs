using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using EduUtils.Events;
using static Build;

public static partial class Scenes
{
    // Scripts/BrarilinJumperChar.cs with BrarilinJumpCam and Trabuline: the character stands over the
    // trampoline ("tramboline"); stars (triggers with a ParticleSystem) give new jumps, clouds above them and
    // the ground below end the game, the hat at the top wins it. The on-screen arrows are on the camera.
    public static void BrarilinJumperChar()
    {
        GameObject prefabs = Prefabs();
        var camera = Camera().gameObject.Add<BrarilinJumpCam>();
        GameObject character = Seq("character", null, 0, -3.5f, 2).gameObject;
        character.Add<BoxCollider2D>();
        character.Add<Rigidbody2D>().isKinematic = true;
        var game = character.Add<BrarilinJumperChar>();
        camera.character = game;
        game.minX = -6;
        game.maxX = 6;
        game.leftArrow = Box("leftArrow", camera.gameObject, -7, -4);
        game.rightArrow = Box("rightArrow", camera.gameObject, 7, -4);
        game.bg = Clip("bg", 30);
        game.goodFX = Clip("goodFX");
        game.badFX = Clip("badFX");
        // the ghost rises from where the character was hit to a world point above the level
        GameObject ghost = Go("ghost", prefabs);
        ghost.Art();
        var path = ghost.Add<DOTweenPath>();
        path.wps = new List<Vector3> { new Vector3(0, 30) };
        path.duration = 2;
        ghost.Add<TweenCallbackHelper>();
        game.ghostPrefab = ghost;

        // after the character: its Awake resets the SoundManager that Trabuline's Awake adds clickFX to
        GameObject tramboline = Box("tramboline", null, 0, -4.5f, 3, 0.5f);
        var trampoline = tramboline.Add<Trabuline>();
        trampoline.character = game;
        trampoline.sprite = Seq("sprite", tramboline, 0, -4.5f, 2);
        trampoline.boxCollider = tramboline.GetComponent<BoxCollider2D>();
        trampoline.clickFX = Clip("clickFX", 0.2f);

        Box("ground", null, 0, -7, 20, 1);
        float[] stars = { 0, 0, 3, 4, -3, 8 };
        for (int i = 0; i < stars.Length; i += 2)
        {
            GameObject star = Box("star" + i / 2, null, stars[i], stars[i + 1]);
            star.GetComponent<BoxCollider2D>().isTrigger = true;
            star.Add<ParticleSystem>();
            Box("cloud" + i / 2, null, stars[i], stars[i + 1] + 4, 2, 0.5f);
        }
        Box("hat", null, 0, 12).GetComponent<BoxCollider2D>().isTrigger = true;
    }
}

/*
 * Builds the orbital shooter: two sets of nine orbiter prefabs, each looping round its own
 * ellipse, a projectile prefab, a cannon carrying LookAtMouse, and a number display with digit
 * sprites 1 to 9.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using EduUtils.Visual;
using static Build;

public static partial class Scenes
{
    // Orbital/Scripts/OrbitalShooter.cs with OrbitalProjectile: the cannon in the middle of two elliptic orbits
    // (outer one 40 s a turn, inner one 26 s); orbiter prefab k shows the number k + 1; the number to hit top right.
    public static void OrbitalShooter()
    {
        Camera();
        GameObject prefabs = Prefabs();
        var game = Go("OrbitalShooter").Add<OrbitalShooter>();
        game.orbit1Prefabs = Orbiters(prefabs, 1, 7, 4, 40);
        game.orbit2Prefabs = Orbiters(prefabs, 2, 4, 2.2f, 26);
        game.projectilePrefab = Go("projectile", prefabs);
        game.projectilePrefab.Art();
        // Gravity scale 0 keeps the projectile from falling under Unity's 2D gravity.
        game.projectilePrefab.Add<Rigidbody2D>().gravityScale = 0;
        game.projectilePrefab.Add<CircleCollider2D>().radius = 0.25f;
        game.projectilePrefab.Add<OrbitalProjectile>();
        game.cannon = Go("cannon").Add<LookAtMouse>();
        game.cannon.gameObject.Art();
        game.numberSprite = Go("number", null, 7.5f, 4.2f).Art();
        game.numberSprite.gameObject.Add<_2dxFX_ColorRGB>();
        // numbers[i] shows i + 1, so index 0 holds "1" and index 8 holds "9".
        game.numbers = new Sprite[9];
        for (int i = 0; i < 9; i++)
        {
            game.numbers[i] = StandIn.Sprite((i + 1).ToString());
        }
        game.poofFXPrefab = Effect("poof", prefabs, 0.5f);
        game.explosionPrefab = Effect("explosion", prefabs);
        game.badPoofPrefab = Effect("badPoof", prefabs, 0.5f);
        game.lifeHUD = Lives();
        game.bg = Clip("bg", 30);
        game.goodFX = Clip("goodFX");
        game.badFX = Clip("badFX");
        game.shootFX = Clip("shootFX", 0.2f);
        game.popUpFX = Clip("popUpFX", 0.2f);
        game.numberChangedFX = Clip("numberChangedFX");
    }

    // Nine orbiters showing 1..9, each a trigger on a kinematic body going round an ellipse, looping forever.
    static GameObject[] Orbiters(GameObject prefabs, int orbit, float rx, float ry, float seconds)
    {
        var orbiters = new GameObject[9];
        for (int k = 0; k < 9; k++)
        {
            // Each orbiter starts at (rx, 0), the same point as its last waypoint at angle 2π, so
            // every loop closes where it began.
            GameObject go = Go("orbit" + orbit + "_" + (k + 1), prefabs, rx, 0);
            go.Art().sprite = StandIn.Sprite((k + 1).ToString());
            // A trigger collider on a kinematic body reports overlaps while the path, not physics,
            // moves it.
            go.Add<CircleCollider2D>().isTrigger = true;
            go.Add<Rigidbody2D>().isKinematic = true;
            var path = go.Add<DOTweenPath>();
            path.wps = new List<Vector3>();
            for (int i = 1; i <= 16; i++)
            {
                // Sixteen steps of π/8 (22.5°) go once round: i 4 gives (0, ry), for orbit 1 the
                // point (0, 4).
                double a = i * System.Math.PI / 8;
                path.wps.Add(new Vector3(rx * (float)System.Math.Cos(a), ry * (float)System.Math.Sin(a)));
            }
            path.duration = seconds;
            // Loops of -1 make DOTween repeat the path without end.
            path.loops = -1;
            orbiters[k] = go;
        }
        return orbiters;
    }
}

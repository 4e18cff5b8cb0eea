using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using static Build;

public static partial class Scenes
{
    // MainOrbit.cs with Blinker: upper planets "0".."4" (easy) and "0".."7" (hard) to click, orbits "0".."7" in a
    // row below; lower planet k comes in from the left, goes down to orbit k (waypoint 3) and, later, off the screen.
    public static void MainOrbit()
    {
        Camera();
        var game = Go("MainOrbit").Add<MainOrbit>();
        GameObject easy = Go("planets5");
        GameObject hard = Go("planets8");
        GameObject orbits = Go("orbits");
        for (int k = 0; k < 8; k++)
        {
            if (k < 5)
            {
                game.fentiBolygokMijl[k] = Box(k.ToString(), easy, -6 + 3 * k, 3.5f, 1.5f, 1.5f);
                game.fentiBolygokMijl[k].Add<_2dxFX_Outline>();
            }
            game.fentiBolygokMare[k] = Box(k.ToString(), hard, -7 + 2 * k, 3.5f, 1.5f, 1.5f);
            game.fentiBolygokMare[k].Add<_2dxFX_Outline>();
            float x = -7 + 2 * k;
            game.orbits[k] = Box(k.ToString(), orbits, x, -2.5f, 1.6f, 1.6f);
            GameObject planet = Go("planet" + k, null, -11, 0.5f);
            planet.Art();
            planet.Add<_2dxFX_ColorRGB>();
            planet.Add<Blinker>();
            OrbitPath(planet, 8, new Vector3(-9, 0), new Vector3(x, 0), new Vector3(x, -2.5f), new Vector3(x, -7));
            game.lentiBolygok[k] = planet;
        }
        game.lifeHUD = Lives();
        game.bg = Clip("bg", 30);
        game.goodFX = Clip("goodFX");
        game.badFX = Clip("badFX");
        game.clickFX = Clip("clickFX", 0.2f);
    }

    // A paused DOTweenPath from where the object stands through the points, at `speed` units a second.
    static DOTweenPath OrbitPath(GameObject go, float speed, params Vector3[] points)
    {
        var path = go.Add<DOTweenPath>();
        path.wps = new List<Vector3>(points);
        path.autoPlay = false;
        float length = 0;
        Vector3 from = go.transform.position;
        foreach (Vector3 p in points)
        {
            length += Vector3.Distance(from, p);
            from = p;
        }
        path.duration = length / speed;
        return path;
    }
}

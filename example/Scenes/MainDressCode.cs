using DG.Tweening;
using UnityEngine;
using static Build;

public static partial class Scenes
{
    // Scripts/OltozkodosDresscode.cs with dressTween, collider and elTunik: three rows sor1..sor3 of five clothes
    // (frames 0-5 good, 6-10 bad) scroll left through the zones r0..r2 (frames: neutral, good, bad) at x 0. A zone
    // carries the collider script; its inner collider innerN (made before it, so the zone takes the click) is
    // what a cloth must touch. The basket kosar, below the rows, hides (elTunik) the clothes that drop into it.
    public static void MainDressCode()
    {
        Camera();
        var game = Go("MainDressCode").Add<MainDressCode>();
        GameObject[][] rows = { game.sor1, game.sor2, game.sor3 };
        Collider2D[] inners = new Collider2D[3];
        for (int r = 0; r < 3; r++)
        {
            float y = 2.5f - 2.5f * r;
            GameObject row = Go("sor" + (r + 1), null, 0, y);
            for (int k = 0; k < 5; k++)
            {
                GameObject cloth = Seq("cloth" + k, row, -13.2f + 5.65f * k + 1.9f * r, y, 11).gameObject;
                cloth.Add<BoxCollider2D>().size = new Vector2(2, 2);
                cloth.Add<Rigidbody2D>().isKinematic = true;
                cloth.Add<dressTween>();
                rows[r][k] = cloth;
            }
            inners[r] = Go("inner" + (r + 1), null, 0, y).Add<BoxCollider2D>();
            inners[r].isTrigger = true;
            GameObject zone = Seq("r" + r, null, 0, y, 3).gameObject;
            zone.Add<BoxCollider2D>().size = new Vector2(3, 2.4f);
            zone.Add<collider>().mainRef = game;
            game.zone[r] = zone;
        }
        game.innerCollider1 = inners[0];
        game.innerCollider2 = inners[1];
        game.innerCollider3 = inners[2];
        game.kosar = Box("kosar", null, 0, -4.5f, 4, 1);
        game.kosar.Add<elTunik>();
        game.effectPre = Go("effect", null, -2, -3.5f);
        var path = game.effectPre.Add<DOTweenPath>();
        path.wps.AddRange(new[] { new Vector3(0, -3, 0), new Vector3(2, -3.5f, 0) });
        path.autoPlay = false;
        StandIn.Duration(game.effectPre.Add<ParticleSystem>(), 1);
        game.lifeHUD = Lives();
        game.bg = Clip("bg", 30);
        game.goodFX = Clip("goodFX");
        game.badFX = Clip("badFX");
        game.clickFX = Clip("clickFX", 0.2f);
    }
}

/*
 * Fills the Mainc4g1 component's fields for its scene: six levels whose opener, prize, lock and
 * shadow share one spot each, eight shape buttons under eight bars, a hidden white backdrop,
 * sounds and lives.
 */
using UnityEngine;
using static Build;

public static partial class Scenes
{
    // c4g1/Mainc4g1.cs: six level openers behind locks and shadows, eight bars hanging from y 6, shape buttons "0".."7".
    public static void Mainc4g1()
    {
        Camera();
        var game = Go("Mainc4g1").Add<Mainc4g1>();
        // The loops write into lvlOpener, winPic, locks, shadow, formak and barak without
        // allocating them, so those arrays must already hold six and eight slots.
        for (int i = 0; i < 6; i++)
        {
            // x = -5 + 2i spaces the levels 2 apart, from -5 at i 0 to 5 at i 5.
            float x = -5 + 2 * i;
            game.lvlOpener[i] = Box("level" + i, null, x, 1, 1.5f, 1.5f).GetComponent<SpriteRenderer>();
            game.winPic[i] = Go("prize" + i, null, x, 1);
            game.winPic[i].Art();
            game.locks[i] = Go("lock" + i, null, x, 1).Art();
            game.shadow[i] = Go("shadow" + i, null, x, 1).transform;
            game.shadow[i].gameObject.Art();
        }
        for (int i = 0; i < 8; i++)
        {
            game.formak[i] = Box(i.ToString(), null, -7 + 2 * i, -4);
            game.barak[i] = Go("bar" + i, null, -7 + 2 * i, 6).transform;
            game.barak[i].gameObject.Art();
        }
        game.whiteBg = Go("whiteBg").Art();
        game.whiteBg.gameObject.SetActive(false);
        game.bg = Clip("bg", 30);
        game.goodFX = Clip("goodFX");
        game.badFX = Clip("badFX");
        game.prizeFX = Clip("prizeFX", 1);
        game.clickFX = Clip("clickFX", 0.2f);
        game.lifeHUD = Lives();
    }
}

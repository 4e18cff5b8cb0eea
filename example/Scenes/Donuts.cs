using UnityEngine;
using static Build;

public static partial class Scenes
{
    // Donuts/Scripts: seven levels lvl1..lvl7; in each a donut rests on blocks above Brarilin (toyBoy: 0 idle,
    // 1 mouth open, 2 smile, 3 sad); clicked blocks vanish and the donut falls into his mouth ("brarilin").
    // A portal "b0" sends it to jumpTo (a portal can be clicked away too), "mouthToOpen" opens his mouth,
    // "outOfRange" lies below everything. Every direct child of a level has a kinematic Rigidbody2D.
    public static void Donuts()
    {
        Camera();
        GameObject prefabs = Prefabs();
        var game = Go("LvlChange").Add<LvlChange>();
        game.bg = Clip("bg", 30);
        game.whiteBg = Go("whiteBg").Art();
        game.whiteBg.color = new Color(1, 1, 1, 0);
        game.whiteBg.gameObject.SetActive(false);
        GameObject stars = Effect("stars", prefabs);
        stars.Add<CircleRotation>();

        DonutCode donut = DonutLevel(game, stars, 1, -4, 2.75f);
        DonutBlock(donut, "block", -4, 2, 2);
        DonutPortal(donut, -4, 0, 0, 1.5f);

        donut = DonutLevel(game, stars, 2, 0, 2.75f);
        DonutBlock(donut, "block", 0, 2, 2);

        donut = DonutLevel(game, stars, 3, 0, 3.75f);
        DonutBlock(donut, "block", 0, 3, 2);
        DonutBlock(donut, "block1", 0, 1.5f, 2);
        DonutBlock(donut, "block2", 0, 0, 2);

        donut = DonutLevel(game, stars, 4, 0, 2.75f);
        DonutBlock(donut, "block", -0.6f, 2, 1);
        DonutBlock(donut, "block1", 0.6f, 2, 1);
        DonutPart(donut, "mouthToOpen", 0, 0, 1.5f, 0.5f, true);

        donut = DonutLevel(game, stars, 5, 4, 2.75f);
        DonutBlock(donut, "block", 4, 2, 2);
        DonutPortal(donut, 4, 0, 0, 2.75f);
        DonutBlock(donut, "block1", 0, 2, 2);

        donut = DonutLevel(game, stars, 6, -4, 3.75f);
        DonutBlock(donut, "block", -4, 3, 2);
        DonutPortal(donut, -4, 0.5f, 0, 2);
        DonutPart(donut, "mouthToOpen", 0, 0, 1.5f, 0.5f, true);

        // two crates fall with the donut once the block under them goes
        donut = DonutLevel(game, stars, 7, 0, 2.75f);
        DonutBlock(donut, "block", 0, 1, 2);
        foreach (string name in new[] { "static7 (1)", "static7" })
        {
            GameObject crate = DonutPart(donut, name, 0, name == "static7" ? 2 : 1.5f, 1.5f, 0.5f, false);
            crate.GetComponent<Rigidbody2D>().isKinematic = false;
            crate.Add<InitPosSaver>();
        }
        game.lvls[0].SetActive(true);
    }

    // A level (inactive) with its donut at x, y, Brarilin below and the void under everything.
    static DonutCode DonutLevel(LvlChange game, GameObject stars, int n, float x, float y)
    {
        GameObject lvl = Go("lvl" + n);
        lvl.SetActive(false);
        game.lvls[n - 1] = lvl;
        GameObject donut = Go("donut" + n, lvl, x, y);
        donut.Art();
        donut.Add<CircleCollider2D>();
        donut.Add<Rigidbody2D>();
        donut.Add<InitPosSaver>();
        var code = donut.Add<DonutCode>();
        code.bgRef = game;
        code.effectPrefab = stars;
        code.goodFX = Clip("goodFX");
        code.badFX = Clip("badFX");
        var inner = Go("inner", donut, x, y).Add<CircleCollider2D>();
        inner.radius = 0.2f;
        inner.isTrigger = true;
        code.innerCollider = inner;
        code.toyBoy = Seq("toyBoy", lvl, 0, -3, 4).gameObject;
        code.toyBoy.Add<Rigidbody2D>().isKinematic = true;
        DonutPart(code, "brarilin", 0, -2.5f, 1, 0.5f, true);
        DonutPart(code, "outOfRange", 0, -6, 30, 1, true);
        return code;
    }

    static void DonutBlock(DonutCode donut, string name, float x, float y, float w)
    {
        DonutPart(donut, name, x, y, w, 0.5f, false).Add<ClickDisappear>().clickFX = Clip("clickFX", 0.2f);
    }

    // A portal (it can be clicked away) and the place it sends the donut to.
    static void DonutPortal(DonutCode donut, float x, float y, float toX, float toY)
    {
        DonutPart(donut, "b0", x, y, 1.5f, 1, true).Add<ClickDisappear>().clickFX = Clip("clickFX", 0.2f);
        donut.jumpTo = Go("jumpTo", donut.transform.parent.gameObject, toX, toY);
        donut.jumpTo.Add<Rigidbody2D>().isKinematic = true;
    }

    // A direct child of the donut's level: a box with a kinematic Rigidbody2D.
    static GameObject DonutPart(DonutCode donut, string name, float x, float y, float w, float h, bool trigger)
    {
        GameObject go = Box(name, donut.transform.parent.gameObject, x, y, w, h);
        go.GetComponent<BoxCollider2D>().isTrigger = trigger;
        go.Add<Rigidbody2D>().isKinematic = true;
        return go;
    }
}

using UnityEngine;
using EduUtils.GameUtil;
using static Build;

public static partial class Scenes
{
    // crush/Crush.cs with its candies: a 7 x 8 grid of clickable cells, the invisible spawn grid right above it,
    // the generator with four candies and four tools, each with its inactive explosion.
    public static void Crush()
    {
        Camera();
        GameObject prefabs = Prefabs();
        var game = Go("Crush").Add<Crush>();
        game.grid = CrushGrid("grid", "cell", 0);
        game.invisibleGrid = CrushGrid("invisibleGrid", "spawn", 7);
        var generator = Go("generator").Add<BrarilinCandyGenerator>();
        string[] candies = { "red", "green", "blue", "yellow" };
        generator.candiePrefabs = new CrushCandyElement[4];
        generator.toolPrefabs = new CrushCandyElement[4];
        for (int i = 0; i < 4; i++)
        {
            generator.candiePrefabs[i] = CrushCandy(candies[i], prefabs, i);
            generator.toolPrefabs[i] = CrushCandy("tool" + (i + 1), prefabs, 4 + i);
        }
        game.generator = generator;
        game.normalCell = StandIn.Sprite("normalCell");
        game.highlightCell = StandIn.Sprite("highlightCell");
        game.bg = Clip("bg", 30);
        game.goodFX = Clip("goodFX");
        game.badFX = Clip("badFX");
    }

    // Rows row0 (top) .. row6 (bottom at y -3.65), cells NAME_row_col one unit apart; only the visible grid's cells are clickable.
    static GridRep CrushGrid(string name, string cell, float up)
    {
        GameObject grid = Go(name, null, 0, up);
        for (int r = 0; r < 7; r++)
        {
            GameObject row = Go("row" + r, grid, 0, up + 2.35f - r);
            for (int c = 0; c < 8; c++)
            {
                string n = cell + "_" + r + "_" + c;
                if (up == 0) Box(n, row, c - 3.5f, 2.35f - r); else Go(n, row, c - 3.5f, up + 2.35f - r);
            }
        }
        return grid.Add<GridRep>();
    }

    // A candy (types 0..3, matchable and movable) or a tool (types 4..7): its explosion's clip ends with dispatchAnimDoneEvent.
    static CrushCandyElement CrushCandy(string name, GameObject prefabs, int type)
    {
        GameObject go = Go(name, prefabs);
        go.Art();
        var candy = go.Add<BrarilinCrushElement>();
        candy.type = type;
        candy.matchable = candy.movable = type < 4;
        candy.explosionObject = Go("explosion", go);
        candy.explosionAnimation = candy.explosionObject.Add<Animator>();
        candy.explosionAnimation.enabled = false;
        StandIn.AddClip(candy.explosionAnimation, "explode", 0.5f, (0.5f, "dispatchAnimDoneEvent"));
        candy.explosionEvent = candy.explosionObject.Add<ExplosionEvent>();
        candy.explosionObject.SetActive(false);
        return candy;
    }
}

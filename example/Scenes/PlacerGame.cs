/*
 * Builds the placer scene: a 4 × 5 grid of cells read by GridRep, two framed areas, six placeable
 * objects in a row below and a seventh already in the top-left cell, and the ordered list of
 * spoken clips.
 */
using UnityEngine;
using EduUtils.GameUtil;
using static Build;

public static partial class Scenes
{
    // PlacerGame.cs with PlaceableObject: a 4 x 5 grid of cells cell_R_C, the bear already in cell_0_0, six objects
    // below it; the areas: yellow inside a green frame over columns 0-1, green inside a yellow frame over 3-4.
    public static void PlacerGame()
    {
        Camera();
        GameObject prefabs = Prefabs();
        var game = Go("PlacerGame").Add<PlacerGame>();
        GameObject grid = Go("grid");
        for (int r = 0; r < 4; r++)
        {
            GameObject row = Go("row" + r, grid);
            for (int c = 0; c < 5; c++)
            {
                // Cell x = -4 + 2c, y = 3 - 2r, so cell_2_3 sits at (2, -1).
                Box("cell_" + r + "_" + c, row, -4 + 2 * c, 3 - 2 * r, 1.8f, 1.8f);
            }
        }
        // GridRep's Awake reads the rows and cells below grid, so the component is added only
        // after they exist.
        game.grid = grid.Add<GridRep>();
        GameObject left = Go("leftArea", null, -3, 0);
        Go("YELLOW_INTERIOR", left, -3, 0).Art();
        Go("GREEN_EXTERIOR", left, -3, 0).Art();
        GameObject right = Go("rightArea", null, 3, 0);
        Go("GREEN_INTERIOR", right, 3, 0).Art();
        Go("YELLOW_EXTERIOR", right, 3, 0).Art();
        string[] names = { "ball", "car", "cup", "doll", "kite", "boat", "bear" };
        // Clips go in a fixed order: for each of the first six objects its name then ABOVE, BELOW,
        // TO_LEFT and TO_RIGHT, for bear only the four directions, then each area; so ball's clips
        // are at 0-4 and car's at 5-9.
        var clips = new System.Collections.Generic.List<AudioClip>();
        game.activeObjects = new PlaceableObject[6];
        for (int i = 0; i < names.Length; i++)
        {
            // Find depends on the names given in the grid loop; id is the index in names, so
            // bear's is 6.
            GameObject thing = i < 6 ? Box(names[i], null, -5 + 2 * i, -5.5f) : Go(names[i], grid.transform.Find("row0/cell_0_0").gameObject, -4, 3);
            var placeable = thing.Add<PlaceableObject>();
            placeable.id = i;
            placeable.objectName = names[i];
            if (i < 6)
            {
                game.activeObjects[i] = placeable;
                clips.Add(Clip(names[i], 0.6f));
            }
            else
            {
                thing.Art();
                game.lastObject = placeable;
            }
            foreach (string direction in new[] { "ABOVE", "BELOW", "TO_LEFT", "TO_RIGHT" })
            {
                clips.Add(Clip(direction + "_" + names[i], 1f));
            }
        }
        foreach (string area in System.Enum.GetNames(typeof(PlacerGame.Area)))
        {
            clips.Add(Clip(area, 1f));
        }
        game.askedSound = clips.ToArray();
        game.starPrefab = Effect("star", prefabs, 0.5f);
        // At 10 units a second, calcTime(5) gives 0.5 s.
        game.timeCalc = new TimeCalculator(10, 1);
        game.normalCellSprite = StandIn.Sprite("cell");
        game.selectedCellSprite = StandIn.Sprite("cellSelected");
        game.replayBtn = Box("replay", null, 8, 4.5f);
        game.lifeHUD = Lives();
        game.bg = Clip("bg", 30);
        game.goodFX = Clip("goodFX");
        game.badFX = Clip("badFX");
        game.clickFX = Clip("clickFX", 0.2f);
    }
}

/*
 * Builds the faces game. It makes four face prefabs under the inactive holder, one per colour.
 * Each prefab has a clickable child per expression plus a hammer, with an ObjectSequence over
 * those five children. Four targets sit above, one per expression, and nine numbered tools lie on
 * a holder at y -8.
 */
using UnityEngine;
using EduUtils.Visual;
using static Build;

public static partial class Scenes
{
    // FacerMain.cs: faces of four kinds at the bottom, a target per kind above, tools "1".."9" waiting below the screen.
    public static void FacerMain()
    {
        Camera();
        GameObject prefabs = Prefabs();
        var game = Go("FacerMain").Add<FacerMain>();
        string[] kinds = { "happy", "sad", "angry", "scared" };
        string[] colours = { "Red", "Blue", "Green", "Yellow" };
        game.facePrefabs = new GameObject[4];
        game.targets = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            GameObject face = Go("face" + colours[i], prefabs);
            foreach (string kind in kinds)
            {
                // Each expression is a one-unit clickable box at the face's origin.
                Box(kind, face);
            }
            Go("hammer", face).Art();
            face.Add<ObjectSequence>();
            game.facePrefabs[i] = face;
            // Targets sit at x -6, -2, 2 and 6. At three units wide, neighbours leave a one-unit
            // gap between them.
            game.targets[i] = Box(kinds[i] + "Target", null, -6 + 4 * i, 2.8f, 3, 2.5f);
        }
        game.toolHolder = Go("toolHolder", null, 0, -8);
        game.tools = new _2dxFX_GrayScale[9];
        for (int i = 0; i < 9; i++)
        {
            // Tools are named "1" to "9" and spaced two units apart, from x -8 to 8.
            game.tools[i] = Box((i + 1).ToString(), game.toolHolder, -8 + 2 * i, -8).Add<_2dxFX_GrayScale>();
        }
        game.goodPlaceFacePrefab = Effect("goodPlace", prefabs);
        game.goodPlaceFacePrefab.Add<Renderer>();
        game.bg = Clip("bg", 30);
        game.goodFX = Clip("goodFX");
        game.badFX = Clip("badFX");
        game.lifeHUD = Lives();
    }
}

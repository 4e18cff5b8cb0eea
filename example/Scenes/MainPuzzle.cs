/*
 * Lays out the MainPuzzle scene in code: slots, borders and screens, nine hidden big pictures,
 * then per level three pictures' pieces and one shared set of places, and last the effects, voices
 * and HUD given to MainPuzzle.
 */
using UnityEngine;
using static Build;

public static partial class Scenes
{
    // MainPuzzle.cs: four pictures "0".."8" on blue slots, the voice "pictureN"; the named one breaks
    // into pieces picP_pieceK (prefix as long as "MainPuzzle") that go on their places levelL_place_K (three more).
    public static void MainPuzzle()
    {
        Camera();
        GameObject prefabs = Prefabs();
        var game = Go("MainPuzzle").Add<MainPuzzle>();
        game.blueBg = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            // i % 2 picks the column and i < 2 the row, so slot 3 sits at (4, -2.5).
            game.blueBg[i] = Go("blueBg" + i, null, i % 2 == 0 ? -4 : 4, i < 2 ? 2 : -2.5f);
            game.blueBg[i].Art();
        }
        game.borders = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            game.borders[i] = Go("border" + i, null, 0, i == 0 ? 4.5f : -4.5f);
            game.borders[i].Art();
        }
        game.whiteBg = Go("whiteBg");
        game.whiteBg.Art();
        game.fadeScreen = Go("fadeScreen").Art();
        game.bigPic = new GameObject[9];
        for (int i = 0; i < 9; i++)
        {
            game.bigPic[i] = Box(i.ToString());
            game.bigPic[i].SetActive(false);
        }
        // level l: 3 pictures of n pieces each, laid out in cols columns on the white board
        int[] count = { 4, 6, 9 };
        int[] cols = { 2, 2, 3 };
        game.pieces = new GameObject[19];
        var small = new GameObject[3][];
        // first is where a level's places begin in pieces: 0, 4, then 10, so 4 + 6 + 9 places fill
        // all 19.
        for (int l = 0, first = 0; l < 3; first += count[l], l++)
        {
            small[l] = new GameObject[3 * count[l]];
            for (int k = 0; k < count[l]; k++)
            {
                // Columns centre on x 0 and rows go down from y 1.2: level 2's piece 5, in two
                // columns, lands at (0.6, -1.2).
                float x = 1.2f * (k % cols[l]) - 0.6f * (cols[l] - 1);
                float y = 1.2f - 1.2f * (k / cols[l]);
                for (int p = 0; p < 3; p++)
                {
                    // Picture numbers 3l + p run 0..8 over the levels; small[l] keeps each
                    // picture's pieces together at p * count + k.
                    GameObject piece = Box("pic" + (3 * l + p) + "_piece" + k, null, x, y);
                    piece.Add<_2dxFX_ColorRGB>();
                    small[l][p * count[l] + k] = piece;
                }
                // One place per k, shared by the level's three pictures and standing where their
                // piece k starts.
                game.pieces[first + k] = Box("level" + (l + 1) + "_place_" + k, null, x, y);
            }
        }
        game.puzzleSmallLvl1 = small[0];
        game.puzzleSmallLvl2 = small[1];
        game.puzzleSmallLvl3 = small[2];
        game.effectPre = Effect("effect", prefabs, 0.5f);
        game.sparkleEffekt = Effect("sparkle", prefabs, 1f);
        game.hangok = Clips("picture", 9, 1.5f);
        game.reloadSound = Box("reloadSound", null, 8, 4.5f);
        game.lifeHUD = Lives();
        game.bg = Clip("bg", 30);
        game.goodFX = Clip("goodFX");
        game.badFX = Clip("badFX");
        game.sparkleFX = Clip("sparkleFX");
    }
}

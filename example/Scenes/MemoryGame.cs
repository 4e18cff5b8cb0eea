/*
 * Builds the memory scene: three levels of cards, each under its own parent, then four pairs of
 * item prefabs, the bubble effect and the sounds.
 */
using UnityEngine;
using static Build;

public static partial class Scenes
{
    // mgame/MemoryGame.cs with MemoryCard: three levels of face-down cards, item pairs item1_K / item2_K, the bubble.
    public static void MemoryGame()
    {
        Camera();
        GameObject prefabs = Prefabs();
        var game = Go("MemoryGame").Add<MemoryGame>();
        game.levelObjects = new GameObject[3];
        for (int l = 0; l < 3; l++)
        {
            GameObject level = Go("level" + l);
            // Level l holds 4 + 2l cards (4, 6, 8), four to a row: card 5 sits at x -4 + 2·1 = -2,
            // y 2 - 2·1 = 0.
            for (int i = 0; i < 4 + 2 * l; i++)
            {
                Box("card" + i, level, -4 + 2 * (i % 4), 2 - 2 * (i / 4)).Add<MemoryCard>();
            }
            // Every level starts inactive, and index l of levelObjects is level l.
            level.SetActive(false);
            game.levelObjects[l] = level;
        }
        game.cardChildrenSet1Prefabs = new GameObject[4];
        game.cardChildrenSet2Prefabs = new GameObject[4];
        // item1_k and item2_k share index k across the two prefab sets.
        for (int k = 0; k < 4; k++)
        {
            game.cardChildrenSet1Prefabs[k] = Go("item1_" + k, prefabs);
            game.cardChildrenSet1Prefabs[k].Art();
            game.cardChildrenSet2Prefabs[k] = Go("item2_" + k, prefabs);
            game.cardChildrenSet2Prefabs[k].Art();
        }
        game.bubblePrefab = Effect("bubbles", prefabs);
        game.bg = Clip("bg", 30);
        game.goodFX = Clip("goodFX");
        game.badFX = Clip("badFX");
        game.clickFX = Clip("clickFX", 0.2f);
    }
}

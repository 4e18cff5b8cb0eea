using UnityEngine;
using static Build;

public static partial class Scenes
{
    // Assets/Scripts/alien/AlienBodyParts.cs: six aliens, each showing one body part (frame 2k) or it dressed (2k+1);
    // the voice names a part (clip named as the part, as long as the wait before clicks open).
    public static void AlienBodyParts()
    {
        Camera();
        GameObject prefabs = Prefabs();
        string[] parts = { "head", "eyes", "nose", "hands", "belly", "feet" };
        float[] lengths = { 8, 9, 13, 10, 10, 11 };
        var game = Go("AlienBodyParts").Add<AlienBodyParts>();
        for (int i = 0; i < 6; i++)
        {
            GameObject alien = Go("alien" + i, null, -7.5f + 3 * i, -1);
            for (int k = 0; k < 12; k++)
            {
                Go(parts[k / 2] + (k % 2 == 1 ? "Dressed" : ""), alien, -7.5f + 3 * i, -1).Art();
            }
            alien.Add<EduUtils.Visual.ObjectSequence>();
            alien.Add<BoxCollider2D>().size = new Vector2(2, 4);
            game.bodies[i] = alien.transform;
            game.hangok[i] = Clip(parts[i], lengths[i]);
        }
        game.effectP = Effect("stars", prefabs);
        GameObject white = Go("whiteBg");
        game.whiteBg = white.Art();
        game.whiteBg.color = new Color(1, 1, 1, 0);
        white.SetActive(false);
        game.reloadSound = Box("reloadSound", null, 7.5f, 4);
        game.lifeHUD = Lives();
        game.bg = Clip("bg", 30);
        game.goodFX = Clip("goodFX");
        game.badFX = Clip("badFX");
    }
}

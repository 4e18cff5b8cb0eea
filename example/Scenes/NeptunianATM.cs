using UnityEngine;
using EduUtils.Visual;
using static Build;

public static partial class Scenes
{
    // NeptunianATM.cs: lei notes (1, 5, 10) show the target; eight Neptunian notes (1..7) to pick; the checker.
    // Eight notes, not seven: seven draws of Randomizer(1, 7) always hold each value once, and the easy target 2 needs 1 + 1.
    public static void NeptunianATM()
    {
        Camera();
        GameObject prefabs = Prefabs();
        var game = Go("NeptunianATM").Add<NeptunianATM>();
        game.leiBanknotes = new ObjectSequence[2];
        for (int i = 0; i < 2; i++)
        {
            game.leiBanknotes[i] = NeptunianFaces(Seq("lei" + i, null, -2 + 4 * i, 2.5f, 3), 1, 5, 10);
        }
        game.neptunianBanknotes = new ObjectSequence[8];
        for (int i = 0; i < 8; i++)
        {
            ObjectSequence note = NeptunianFaces(Seq("nep" + i, null, -6 + 2.5f * (i % 4), i < 4 ? 0 : -2.5f, 7, true), 1, 2, 3, 4, 5, 6, 7);
            foreach (Transform face in note.transform) face.gameObject.Add<_2dxFX_ColorChange>();
            game.neptunianBanknotes[i] = note;
        }
        game.checker = Box("checker", null, 6, -1.25f, 2, 2);
        game.effectPrefab = Effect("effect", prefabs).GetComponent<ParticleSystemCleaner>();
        game.lifeHUD = Lives();
        game.bg = Clip("bg", 30);
        game.goodFX = Clip("goodFX");
        game.badFX = Clip("badFX");
        game.clickFX = Clip("clickFX", 0.2f);
    }

    // Names a sequence's frames by the value each one shows, so that the screen reads as the player sees it.
    static ObjectSequence NeptunianFaces(ObjectSequence seq, params int[] values)
    {
        for (int i = 0; i < values.Length; i++) seq.transform.GetChild(i).name = values[i].ToString();
        return seq;
    }
}

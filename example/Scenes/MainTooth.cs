using UnityEngine;
using static Build;

public static partial class Scenes
{
    // Assets/Scripts/tooth/mainTooth.cs: twenty foods (frames 0-12 healthy, 13-25 not, each with an outline),
    // the zones goodSpace and badSpace behind them, and the counts they want (frame k named k + 1).
    public static void MainTooth()
    {
        Camera();
        GameObject prefabs = Prefabs();
        var game = Go("MainTooth").Add<MainTooth>();
        for (int i = 0; i < 20; i++)
        {
            var food = Seq("food" + i, null, 0, 0, 26);
            foreach (Transform frame in food.transform) frame.gameObject.Add<_2dxFX_Outline>();
            food.gameObject.Add<BoxCollider2D>();
            game.allFoods[i] = food.gameObject;
        }
        game.joZone = Zone("goodSpace", -2.1f);
        game.rosszZone = Zone("badSpace", 2.1f);
        game.joFogNr = Count("goodCount", -2.1f);
        game.rosszFogNr = Count("badCount", 2.1f);
        game.joEffect = Effect("goodSparkle", prefabs);
        game.rosszEffect = Effect("badSparkle", prefabs);
        game.lifeHUD = Lives();
        game.bg = Clip("bg", 30);
        game.goodFX = Clip("goodFX");
        game.badFX = Clip("badFX");
        game.clickFX = Clip("clickFX", 0.2f);
    }

    // A zone behind the foods (z 1) around its ten slots.
    static GameObject Zone(string name, float x)
    {
        GameObject zone = Box(name, null, x, -2.6f, 3.6f, 3);
        zone.transform.position = new Vector3(x, -2.6f, 1);
        return zone;
    }

    static GameObject Count(string name, float x)
    {
        GameObject count = Go(name, null, x, -0.5f);
        for (int k = 1; k <= 10; k++) Go(k.ToString(), count, x, -0.5f).Art();
        count.Add<EduUtils.Visual.ObjectSequence>();
        return count;
    }
}

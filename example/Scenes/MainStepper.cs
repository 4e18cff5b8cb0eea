using UnityEngine;
using EduUtils.GameUtil;
using EduUtils.Visual;
using static Build;

public static partial class Scenes
{
    // Assets/Scripts/mainGame/MainStepper.cs with TopDownSideScrollRunnerCharacter: the feet are made in
    // footHolder and scroll left; the hero runs between them, by arrow keys or the on-screen arrows. The arrows
    // are round (CircleCollider2D, which MainStepper lets the hero touch) and lie above all else (z -1).
    // timeCalc: 19.14 units in 2 s, not 8, for a shorter run.
    public static void MainStepper()
    {
        Camera();
        GameObject prefabs = Prefabs();
        var game = Go("MainStepper").Add<MainStepper>();
        GameObject foot = Go("foot", prefabs);
        foot.Art();
        var body = foot.Add<BoxCollider2D>();
        body.size = new Vector2(1.2f, 0.8f);
        body.isTrigger = true;
        game.footOutlinePrefab = foot;
        game.deadCharPrefab = Go("deadChar", prefabs);
        game.deadCharPrefab.Art();
        game.footHolder = Go("footHolder");
        game.background = Go("background").Add<BackgroundRepeater>();
        Go("bg0", game.background.gameObject).Art();
        Go("bg1", game.background.gameObject, 20, 0).Art();

        GameObject hero = Go("hero", null, -6, 0);
        hero.Art();
        var box = hero.Add<BoxCollider2D>();
        box.size = new Vector2(0.8f, 0.8f);
        box.isTrigger = true;
        hero.Add<Rigidbody2D>().isKinematic = true;
        StandIn.AddClip(hero.Add<Animator>(), "run", 0.5f);
        game.hero = hero.Add<TopDownSideScrollRunnerCharacter>();
        game.hero.upArrow = StepperArrow("upArrow", 7, -2.5f);
        game.hero.downArrow = StepperArrow("downArrow", 7, -4);
        game.hero.leftArrow = StepperArrow("leftArrow", 6, -3.25f);
        game.hero.rightArrow = StepperArrow("rightArrow", 8, -3.25f);

        game.timeCalc = new TimeCalculator(19.14f, 2);
        game.bg = Clip("bg", 30);
        game.badFX = Clip("badFX");
    }

    static GameObject StepperArrow(string name, float x, float y)
    {
        GameObject arrow = Go(name, null, x, y);
        arrow.transform.position = new Vector3(x, y, -1);
        arrow.Art();
        arrow.Add<CircleCollider2D>();
        return arrow;
    }
}

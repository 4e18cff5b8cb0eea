using UnityEngine;
using UnityStandardAssets.ImageEffects;
using static Build;

public static partial class Scenes
{
    // TheFruitieGame.cs with FruitTree and Fruit. The holder carries tree0 on screen and trees 1
    // and 2 one screen (19.72) to the right; each tree holds fruits that grow (StartGrow, 10 s, then doneAnim),
    // one a row so that a bird takes only the fruit at its height: good ones raise the bar, rotten ones lower it.
    // The bar on the left starts at -5 and is full at 0. The camera's ScreenOverlay starts clear.
    public static void TheFruitieGame()
    {
        var overlay = Camera().gameObject.Add<ScreenOverlay>();
        overlay.intensity = 0;
        GameObject prefabs = Prefabs();
        var game = Go("TheFruitieGame").Add<TheFruitieGame>();
        game.effect = overlay;
        game.holder = Go("holder");
        game.trees = new FruitTree[3];
        string[] kinds = { "apple", "pear", "rottenApple", "plum", "rottenPear", "cherry" };
        // One value per entry of kinds, in the same order; the rotten kinds carry the negative
        // values.
        float[] points = { 25, 20, -20, 25, -25, 20 };
        for (int t = 0; t < 3; t++)
        {
            // Tree 1 stands at 15.22 and tree 2 at 24.22, 4.5 either side of the next screen's
            // centre.
            float x = t == 0 ? 0 : 19.72f + (t == 1 ? -4.5f : 4.5f);
            GameObject tree = Go("tree" + t, game.holder, x, 0);
            tree.Art();
            for (int i = 0; i < kinds.Length; i++)
            {
                // Fruit i sits at x-2.5+i and height 0.5+0.9*i, from 0.5 up to 5.0, so each fruit
                // has its own row.
                GameObject fruitObject = Go(kinds[i], tree, x - 2.5f + i, 0.5f + 0.9f * i);
                var fruit = fruitObject.Add<Fruit>();
                fruit.sRenderer = fruitObject.Art();
                var round = fruitObject.Add<CircleCollider2D>();
                round.radius = 0.4f;
                fruit.fruitCollider = round;
                fruit.pointValue = points[i];
                fruit.animator = fruitObject.Add<Animator>();
                StandIn.AddClip(fruit.animator, "StartGrow", 10, (10, "doneAnim"));
            }
            game.trees[t] = tree.Add<FruitTree>();
        }
        game.bar = Go("bar", null, -10, -5).transform;
        game.bar.gameObject.Art();
        game.starPrefab = Effect("star", prefabs);
        game.starPrefab.Art();
        GameObject bird = Go("bird", prefabs);
        bird.Art();
        var body = bird.Add<BoxCollider2D>();
        body.size = new Vector2(1.2f, 0.8f);
        // Trigger callbacks need a Rigidbody2D on one of the two colliders. Making it kinematic
        // keeps physics from moving the bird.
        body.isTrigger = true;
        bird.Add<Rigidbody2D>().isKinematic = true;
        game.birdPrefab = bird;
        game.bg = Clip("bg", 30);
        game.goodFX = Clip("goodFX");
        game.badFX = Clip("badFX");
        game.birdFX = Clip("birdFX", 1);
    }
}

using UnityEngine;
using EduUtils.Visual;
using static Build;

public static partial class Scenes
{
    // mainC5G2.cs: two groups of trees (4 kinds) with their numbers, the joined
    // group and its number, number keys 1..10 under one parent.
    public static void mainC5G2()
    {
        Camera();
        GameObject prefabs = Prefabs();
        var game = Go("mainC5G2").Add<mainC5G2>();
        game.firstBox = C5Trees("first", 9, -7, 2);
        game.secondBox = C5Trees("second", 2, 4, 2);
        game.thirdBox = C5Trees("third", 10, -5, -1.5f);
        game.number1 = C5Digits("number1", -3, 0.5f, 9).gameObject;
        game.number2 = C5Digits("number2", 4.5f, 0.5f, 2).gameObject;
        game.number3 = C5Digits("number3", 6, -1.5f, 10).gameObject;
        game.numberKeys = C5Keys(10);
        game.effect = Effect("effect", prefabs);
        game.lifeHUD = Lives();
        game.bg = Clip("bg", 30);
        game.goodFX = Clip("goodFX");
        game.badFX = Clip("badFX");
    }

    static GameObject[] C5Trees(string name, int n, float x, float y)
    {
        var trees = new GameObject[n];
        // Trees stand one unit apart starting at x, all at height y; tree i is named name+i.
        for (int i = 0; i < n; i++) trees[i] = Seq(name + i, null, x + i, y, 4).gameObject;
        return trees;
    }

    // A number display: frames named 1..n.
    static ObjectSequence C5Digits(string name, float x, float y, int n)
    {
        ObjectSequence seq = Seq(name, null, x, y, n);
        // Every frame name must parse as an integer, or int.Parse throws. Each is raised by one,
        // so a frame named "0" becomes "1".
        foreach (Transform frame in seq.transform) frame.name = (int.Parse(frame.name) + 1).ToString();
        return seq;
    }

    // Number keys key1..keyN in order under one parent "keys".
    static GameObject[] C5Keys(int n)
    {
        GameObject holder = Go("keys", null, 0, -4);
        var keys = new GameObject[n];
        // For n 10 the keys run from x -4.5 to 4.5, one unit apart. Each is 0.9 wide to leave a
        // gap, and key i is named key(i+1).
        for (int i = 0; i < n; i++) keys[i] = Box("key" + (i + 1), holder, -4.5f + i, -4, 0.9f, 0.9f);
        return keys;
    }
}

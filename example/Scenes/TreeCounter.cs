/*
 * Builds the TreeCounter scene: a camera and a prefab holder, then a TreeCounter component whose
 * fields are filled with tree sequences, box renderers with their two sprites, number displays,
 * keys, a looping sparkle, an effect, lives and clips.
 */
using UnityEngine;
using DG.Tweening;
using EduUtils.Events;
using EduUtils.Visual;
using static Build;

public static partial class Scenes
{
    // TreeCounter.cs: ten trees (4 kinds), the two kinds asked, three boxes that
    // light in turn with their numbers, number keys 1..10 under one parent, a circling sparkle for a solved question.
    public static void TreeCounter()
    {
        Camera();
        GameObject prefabs = Prefabs();
        var game = Go("TreeCounter").Add<TreeCounter>();
        game.bigTrees = new ObjectSequence[10];
        for (int i = 0; i < 10; i++)
        {
            // Trees stand in two rows of five, 1.5 apart; for example, i = 7 gives x = -7 + 1.5 *
            // 2 = -4 and y = 0.5.
            game.bigTrees[i] = Seq("tree" + i, null, -7 + 1.5f * (i % 5), i < 5 ? 2.5f : 0.5f, 4);
        }
        game.smallTree0 = Seq("kind0", null, 2, 2.5f, 4);
        game.smallTree1 = Seq("kind1", null, 2, 1, 4);
        game.resultSmallTree0 = Seq("resultKind0", null, 2, -0.5f, 4);
        game.resultSmallTree1 = Seq("resultKind1", null, 3, -0.5f, 4);
        game.boxes = new SpriteRenderer[3];
        for (int i = 0; i < 3; i++)
        {
            game.boxes[i] = Go("box" + i, null, 5, 2.5f - 1.5f * i).Art();
        }
        game.boxNormalSprite = StandIn.Sprite("box");
        game.boxHighlightSprite = StandIn.Sprite("boxLit");
        // C5Digits renames the ten frames 1..10, so frame 0 reads "1".
        game.numberSequence0 = C5Digits("count0", 5, 2.5f, 10);
        game.numberSequence1 = C5Digits("count1", 5, 1, 10);
        game.numberSequence2 = C5Digits("total", 5, -0.5f, 10);
        game.numberKeys = C5Keys(10);
        GameObject sparkle = Go("sparkle", prefabs, 4.5f, 0);
        StandIn.Duration(sparkle.Add<ParticleSystem>(), 60);
        var path = sparkle.Add<DOTweenPath>();
        // These corners follow the start point (4.5, 0) and end back on it, so each lap traces a
        // square of side 1.
        path.wps.AddRange(new[] { new Vector3(5.5f, 0), new Vector3(5.5f, -1), new Vector3(4.5f, -1), new Vector3(4.5f, 0) });
        path.duration = 0.8f;
        // A value of -1 repeats the lap forever; the TweenCallbackHelper added next reports each
        // finished lap.
        path.loops = -1;
        game.resultGoodEffect = sparkle.Add<TweenCallbackHelper>();
        game.goodSelectEffect = Effect("goodSelect", prefabs, 0.5f);
        game.lifeHUD = Lives();
        game.bg = Clip("bg", 30);
        game.goodFX = Clip("goodFX");
        game.badFX = Clip("badFX");
        game.sparkleFX = Clip("sparkleFX", 1.5f);
    }
}

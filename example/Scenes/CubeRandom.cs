using UnityEngine;
using EduUtils.Visual;
using static Build;

public static partial class Scenes
{
    // Assets/Scripts/CubeRandom.cs with Glob12, Check and ObstacleUpAndDown: six picture cubes fall onto the
    // obstacle; the voice names a picture; the right cube flies via firstP to myPoint and the obstacle slides
    // away to traseu. The voice clips are named after the pictures, as the cubes' children are.
    public static void CubeRandom()
    {
        Camera();
        GameObject prefabs = Prefabs();
        string[] pictures = "apple ball car dog egg fish hat kite lamp moon pear ring star sun tree".Split(' ');
        var game = Go("CubeRandom").Add<CubeRandom>();
        GameObject obstacle = Go("obstacle", null, 0, -1.5f);
        obstacle.Art();
        obstacle.Add<BoxCollider2D>().size = new Vector2(12, 1);
        obstacle.Add<ObstacleUpAndDown>();
        game.obstVissza = obstacle;
        GameObject traseu = Go("traseu", null, -16, -1.5f);
        GameObject porszivo = Go("porszivo", null, 7, 3);
        porszivo.Art();
        GameObject firstP = Go("firstP", null, 5, 3);
        GameObject myPoint = Go("myPoint", null, 7, 3);
        GameObject effect = Effect("effect", prefabs);
        effect.Art();
        var lives = Lives();
        for (int q = 0; q < 6; q++)
        {
            GameObject cube = Go("cube" + q, null, -5 + 2 * q, 3);
            foreach (string picture in pictures)
            {
                Go(picture, cube, -5 + 2 * q, 3).Art();
            }
            cube.Art();
            cube.Add<Rigidbody2D>();
            cube.Add<PolygonCollider2D>();
            cube.Add<ObjectSequence>();
            var check = cube.Add<Check>();
            check.myPoint = myPoint;
            check.firstP = firstP;
            check.porszivo = porszivo;
            check.obst = obstacle;
            check.reference = game;
            check.effectPrefab = effect;
            check.traseu = traseu;
            check.lifeHUD = lives;
            game.obj[q] = cube.transform;
        }
        game.hangok = new AudioClip[15];
        for (int i = 0; i < 15; i++)
        {
            game.hangok[i] = Clip(pictures[i], 1);
        }
        game.reloadSound = Box("reloadSound", null, -8, -4);
        game.bg = Clip("bg", 30);
        game.goodFX = Clip("goodFX");
        game.badFX = Clip("badFX");
    }
}

using UnityEngine;
using EduUtils.Interface;
using EduUtils.Visual;

// What a Unity scene file holds, made in code: objects, blank placeholder art, prefabs under an inactive holder.
public static class Build
{
    public static GameObject Go(string name, GameObject parent = null, float x = 0, float y = 0)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    public static T Add<T>(this GameObject go) where T : Component { return go.AddComponent<T>(); }

    public static SpriteRenderer Art(this GameObject go)
    {
        var r = go.AddComponent<SpriteRenderer>();
        r.sprite = StandIn.Sprite(go.name);
        return r;
    }

    // A sprite that can be clicked or touched: a box collider of w by h.
    public static GameObject Box(string name, GameObject parent = null, float x = 0, float y = 0, float w = 1, float h = 1)
    {
        var go = Go(name, parent, x, y);
        go.Art();
        go.Add<BoxCollider2D>().size = new Vector2(w, h);
        return go;
    }

    // An ObjectSequence of frames named 0..n-1, each a sprite, with a collider when they are clicked.
    public static ObjectSequence Seq(string name, GameObject parent, float x, float y, int frames, bool click = false)
    {
        var go = Go(name, parent, x, y);
        for (int i = 0; i < frames; i++)
        {
            if (click) Box(i.ToString(), go, x, y); else Go(i.ToString(), go, x, y).Art();
        }
        return go.Add<ObjectSequence>();
    }

    public static GameObject Prefabs()
    {
        var holder = new GameObject("Prefabs");
        holder.SetActive(false);
        return holder;
    }

    // A particle effect that plays for a while and then cleans itself up.
    public static GameObject Effect(string name, GameObject parent, float seconds = 1f)
    {
        var go = Go(name, parent);
        StandIn.Duration(go.Add<ParticleSystem>(), seconds);
        go.Add<ParticleSystemCleaner>();
        return go;
    }

    public static AudioClip Clip(string name, float length = 0.5f) { return StandIn.Clip(name, length); }

    public static AudioClip[] Clips(string prefix, int n, float length = 1f)
    {
        var clips = new AudioClip[n];
        for (int i = 0; i < n; i++) clips[i] = Clip(prefix + i, length);
        return clips;
    }

    public static LifeHUD Lives(int n = 3)
    {
        var hud = Go("lives", null, -8, 4.5f);
        for (int i = 0; i < n; i++) Go("life" + i, hud, -8 + i, 4.5f).Art();
        LifeHUD lives = hud.Add<LifeHUD>();
        lives.lives = n;
        return lives;
    }

    public static Camera Camera(float x = 0, float y = 0)
    {
        var go = Go("Main Camera", null, x, y);
        go.transform.position = new Vector3(x, y, -10);
        return go.Add<Camera>();
    }
}

/*
 * Lets an explosion animation report that it has finished by raising AnimDone with this
 * GameObject, when anything has subscribed.
 */
using UnityEngine;

public class ExplosionEvent : MonoBehaviour
{
    public delegate void GameObjectDelegate(GameObject target);
    public event GameObjectDelegate AnimDone;

    public void dispatchAnimDoneEvent()
    {
        if (AnimDone!=null)
        {
            AnimDone(gameObject);
        }
    }
}

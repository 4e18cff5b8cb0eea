/*
 * Turns Unity's mouse and trigger messages into C# events. MouseEventSystem raises DOWN, UP and
 * CLICK for its own collider and can add DOUBLE_CLICK. ColliderEventSystem forwards each trigger
 * entry. TweenCallbackHelper hooks the tween of the DOTweenPath on the same object.
 */
using UnityEngine;
using DG.Tweening;

namespace EduUtils.Events
{
    public enum MouseEventType
    {
        DOWN,
        UP,
        CLICK,
        DOUBLE_CLICK
    }

    public class GenericMouseEvent<T> : MonoBehaviour
    {
        public delegate void MouseDelegate(T target, MouseEventType type);

        public event MouseDelegate MouseEvent;

        protected void RaiseMouseEvent(T target, MouseEventType type)
        {
            // Raising an event with no subscribers would throw, so it is raised only when
            // something has subscribed.
            if (MouseEvent != null)
            {
                MouseEvent(target, type);
            }
        }
    }

    // mouse events on the Collider2D of its GameObject
    public class MouseEventSystem : GenericMouseEvent<GameObject>
    {
        private const float DOUBLE_CLICK_TIME = 0.3f;

        public bool hasDoubleClick;
        /// <summary>
        /// Starting at negative infinity means the first click can never count as the second half
        /// of a double click.
        /// </summary>
        private float lastClickTime = float.NegativeInfinity;

        private void OnMouseDown()
        {
            RaiseMouseEvent(gameObject, MouseEventType.DOWN);
        }

        private void OnMouseUp()
        {
            RaiseMouseEvent(gameObject, MouseEventType.UP);
        }

        private void OnMouseUpAsButton()
        {
            RaiseMouseEvent(gameObject, MouseEventType.CLICK);
            // CLICK is raised for every click. For example, clicks at 1.00 s and 1.25 s are 0.25 s
            // apart, which is within 0.3 s, so the second also raises DOUBLE_CLICK. The reset then
            // stops a third click at 1.50 s from pairing with the second.
            if (hasDoubleClick && Time.time - lastClickTime <= DOUBLE_CLICK_TIME)
            {
                lastClickTime = float.NegativeInfinity;
                RaiseMouseEvent(gameObject, MouseEventType.DOUBLE_CLICK);
            }
            else
            {
                lastClickTime = Time.time;
            }
        }
    }

    public class ColliderEventSystem : MonoBehaviour
    {
        public delegate void TriggerDelegate(ColliderEventSystem eventTarget, Collider2D other);

        public event TriggerDelegate TriggerEntered;

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (TriggerEntered != null)
            {
                TriggerEntered(this, other);
            }
        }
    }

    // reports each loop (and the end) of its GameObject's DOTweenPath
    public class TweenCallbackHelper : MonoBehaviour
    {
        public delegate void TweenGameObjectDelegate(GameObject target);

        public event TweenGameObjectDelegate TweenEventGameObject;

        private void Start()
        {
            // This runs in Start, so the DOTweenPath needs a live tween by then; each completed
            // loop then fires the event with this GameObject.
            GetComponent<DOTweenPath>().GetTween().OnStepComplete(() =>
            {
                if (TweenEventGameObject != null)
                {
                    TweenEventGameObject(gameObject);
                }
            });
        }
    }
}

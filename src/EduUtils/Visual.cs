/*
 * Small 2D MonoBehaviours. One keeps only the child at a chosen index active, one raises an event
 * and removes its object once its ParticleSystem has finished, one scrolls a row of background
 * children endlessly, and one rotates its object toward the pointer. SequenceProperty gives
 * subclasses a typed accessor for a component on the same object, and ParticleSystemEvent carries
 * the done event that ParticleSystemCleaner raises.
 */
using UnityEngine;

namespace EduUtils.Visual
{
    // shows exactly its child at CurrentChildIndex
    public class ObjectSequence : MonoBehaviour
    {
        public delegate void CurrentChildChangedDelegate(ObjectSequence target, uint index);

        public event CurrentChildChangedDelegate CurrentChildChanged;

        /// <summary>
        /// Assigning this field directly changes no child and raises no event; only the property
        /// does both.
        /// </summary>
        public uint currentChildIndex;

        public uint CurrentChildIndex
        {
            get { return currentChildIndex; }
            set
            {
                // The event fires on every assignment, even when the value is unchanged.
                currentChildIndex = value;
                ShowCurrent();
                if (CurrentChildChanged != null)
                {
                    CurrentChildChanged(this, value);
                }
            }
        }

        public GameObject CurrentChild
        {
            get { return transform.GetChild((int)currentChildIndex).gameObject; }
        }

        private void Awake()
        {
            ShowCurrent();
        }

        private void ShowCurrent()
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                // An index past the last child leaves every child inactive.
                transform.GetChild(i).gameObject.SetActive(i == currentChildIndex);
            }
        }
    }

    public abstract class SequenceProperty<T> : MonoBehaviour where T : Component
    {
        protected T effect
        {
            // Looked up again on each access, so it is null while no such component exists.
            get { return GetComponent<T>(); }
        }
    }

    public class ParticleSystemEvent : MonoBehaviour
    {
        public delegate void ParticlySystemDoneDelegate(ParticleSystemEvent target);

        public event ParticlySystemDoneDelegate ParticleSystemDone;

        protected void RaiseParticleSystemDone()
        {
            if (ParticleSystemDone != null)
            {
                ParticleSystemDone(this);
            }
        }
    }

    // when its ParticleSystem has finished: ParticleSystemDone once, then its GameObject goes
    public class ParticleSystemCleaner : ParticleSystemEvent
    {
        private bool done;

        private void Update()
        {
            // The done flag lets the event fire at most once.
            if (done || GetComponent<ParticleSystem>().IsAlive())
            {
                return;
            }
            done = true;
            RaiseParticleSystemDone();
            Destroy(gameObject);
        }
    }

    // scrolls its children left and puts each one that leaves at the right end again
    public class BackgroundRepeater : MonoBehaviour
    {
        public float speed = 1f;
        public float width = 20f;

        private void Update()
        {
            foreach (Transform child in transform)
            {
                Vector3 p = child.localPosition;
                p.x -= speed * Time.deltaTime;
                // A child past -width jumps right by width times the child count. With 3 children,
                // a width of 20 and x at -20.5, it moves to 39.5, behind the other two, so the
                // tiles must be placed width apart.
                if (p.x < -width)
                {
                    p.x += width * transform.childCount;
                }
                child.localPosition = p;
            }
        }
    }

    // turns its z rotation toward the pointer
    public class LookAtMouse : MonoBehaviour
    {
        private float sleepUntil = float.NegativeInfinity;

        public bool IsSleeping
        {
            get { return Time.time < sleepUntil; }
        }

        public void Sleep(float seconds)
        {
            sleepUntil = Time.time + seconds;
        }

        private void Update()
        {
            // The z offset is dropped. Atan2 of the x and y offsets gives the angle from the x
            // axis, so a pointer straight above the object gives 90 degrees.
            Vector3 d = Camera.main.ScreenToWorldPoint(Input.mousePosition) - transform.position;
            transform.rotation = Quaternion.Euler(0f, 0f, Mathf.Atan2(d.y, d.x) * Mathf.Rad2Deg);
        }
    }
}

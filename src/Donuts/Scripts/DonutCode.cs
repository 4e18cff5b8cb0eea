/*
 * Reacts to a donut's trigger contacts, but only for colliders that also touch innerCollider, and
 * chooses what to do by the other object's name. brarilin hides the donut, shows an effect and
 * plays the good sound at toyBoy, then advances the level through LvlChange. b0 shrinks the donut
 * and moves it to jumpTo, and mouthToOpen is hidden while toyBoy switches to child 1. outOfRange
 * plays the bad sound and restarts the current level behind a white fade.
 */
using UnityEngine;
using EduUtils.Interface;
using DG.Tweening;
using EduUtils.Visual;
using EduUtils.Sound;

public class DonutCode : MonoBehaviour
{

    public LvlChange bgRef;
    public GameObject effectPrefab;
    public Collider2D innerCollider;
    public GameObject jumpTo;
    public GameObject toyBoy;
    public bool isDead;
    SoundManager sManager;
    SoundClip goodFXClip;
    SoundClip badFXClip;
    public AudioClip goodFX;
    public AudioClip badFX;
    void Start()
    {
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (innerCollider.IsTouching(other))
        {
            if (other.gameObject.name == "brarilin")
            {
                gameObject.SetActive(false);
                //goodJOB
                GameObject cfx = Instantiate(effectPrefab);
                cfx.transform.position = toyBoy.transform.position;
                sManager.Play(goodFXClip);
                Invoke("smile", 0.4f);
                Invoke("NextStep", 1.7f);
            }
            else if (other.gameObject.name == "b0")
            {
                gameObject.transform.DOScale(new Vector3(0, 0, 0), 0.3f);
                Invoke("jump", 0.3f);
            }
            else if (other.gameObject.name == "mouthToOpen")
            {
                other.gameObject.SetActive(false);
                toyBoy.GetComponent<ObjectSequence>().CurrentChildIndex = 1;
            }
            else if (other.gameObject.name == "outOfRange" && !isDead)
            {
                // isDead stops repeated outOfRange contacts from queuing more restarts until
                // megint clears it.
                isDead = true;
                toyBoy.GetComponent<ObjectSequence>().CurrentChildIndex = 3;
                sManager.Play(badFXClip);
                Invoke("ujraLvl", 1.5f);
                Debug.Log("bad click");
            }
        }
    }

    void ujraLvl()
    {
        bgRef.whiteBg.gameObject.SetActive(true);
        // megint runs while the screen is fully white, which hides the reset; the fade back starts
        // at 0.4 s, just after the 0.35 s fade-in ends.
        bgRef.whiteBg.DOFade(1, 0.35f).OnComplete(megint);
        bgRef.whiteBg.DOFade(0, 0.35f).SetDelay(0.4f);
    }

    void megint()
    {
        Debug.Log("ujra");
        toyBoy.GetComponent<ObjectSequence>().CurrentChildIndex = 0;
        GetComponent<Rigidbody2D>().isKinematic = true;
        isDead = false;
        for (int i = 0; i < bgRef.lvls[bgRef.counter].transform.childCount; i++)
        {
            GameObject ch = bgRef.lvls[bgRef.counter].transform.GetChild(i).gameObject;
            if (ch != null)
            {
                ch.GetComponent<Rigidbody2D>().isKinematic = true;
                // Every child is first made kinematic and reactivated; only children with
                // InitPosSaver are moved back, and resetMe may make them dynamic again.
                if (ch.gameObject.GetComponent<InitPosSaver>())
                {
                    ch.GetComponent<InitPosSaver>().resetMe();
                }
                ch.gameObject.SetActive(true);
            }
        }
    }

    void smile()
    {
        toyBoy.GetComponent<ObjectSequence>().CurrentChildIndex = 2;
    }

    void jump()
    {
        // Restores the scale that the 0.3 s shrink took to zero, then jumps to jumpTo.
        gameObject.transform.DOScale(new Vector3(1, 1, 0), 0.3f);
        gameObject.transform.position = jumpTo.transform.position;
    }

    void NextStep()
    {
        //CHANGE LVL
        bgRef.nextLvl();
    }
}

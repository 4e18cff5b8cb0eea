/*
 * On mouse down, plays a click sound through the shared SoundManager and deactivates its own
 * object; the clip is registered in Start.
 */
using UnityEngine;
using EduUtils.Events;
using EduUtils.Sound;
using EduUtils.Interface;

public class ClickDisappear : MonoBehaviour
{

    public AudioClip clickFX;
    SoundManager sManager;
    SoundClip clickFXClip;
    void Start()
    {
        sManager = SoundManager.getInstance();
        clickFXClip = sManager.addSound(clickFX, "SFX");

        gameObject.AddComponent<MouseEventSystem>().MouseEvent += eltunik;
    }

    void eltunik(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.DOWN)
        {
            sManager.Play(clickFXClip);
            gameObject.SetActive(false);
        }
    }
}

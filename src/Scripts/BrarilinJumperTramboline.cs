/*
 * On the first mouse press, starts the character's run: unfreezes and launches it, shows its arrow
 * buttons, plays the click, switches to the second sprite child and disables its own collider.
 */
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.Sound;
using EduUtils.Visual;
using UnityEngine;

public class Trabuline : MonoBehaviour
{
    public BrarilinJumperChar character;
    public ObjectSequence sprite;
    public BoxCollider2D boxCollider;
    public AudioClip clickFX;

    private SoundManager sManager;
    private SoundClip clickFXClip;

    public void Awake()
    {
        sManager = SoundManager.getInstance();
        clickFXClip = sManager.addSound(clickFX, "SFX");
        this.gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent += HandleMouseEvent;
    }

    void HandleMouseEvent(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.DOWN)
        {
            // Setting enabled to false at the end makes this one-shot; the mouse subscription
            // stays, so later presses reach this check and stop here.
            if (this.enabled)
            {
                this.character.canMove = true;
                this.character.GetComponent<Rigidbody2D>().isKinematic = false;
                this.character.addJump();
                this.character.leftArrow.SetActive(true);
                this.character.rightArrow.SetActive(true);
                sManager.Play(clickFXClip);
                this.sprite.CurrentChildIndex = 1;
                this.boxCollider.enabled = false;
                this.enabled = false;
            }

        }
    }
}

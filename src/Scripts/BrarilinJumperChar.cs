/*
 * Drives the jumping character. Awake resets the sound manager, loops the background clip, hides
 * the on-screen arrows and subscribes to their mouse events. Update moves the character sideways
 * from the arrow keys, A/D or a held arrow button, within minX..maxX and only while canMove is
 * true. Touching a trigger that carries a ParticleSystem calls addJump, which the trampoline
 * script also calls. Touching "hat" ends with success, while colliding with anything but
 * "tramboline" spawns a ghost whose tween callback reports failure.
 */
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BrarilinJumperChar : MainGameScript {

    private Rigidbody2D body;
    /// <summary>
    /// Gates moveLeft and moveRight; the trampoline click sets it true and reaching the hat sets it
    /// false.
    /// </summary>
    public bool canMove = true;
    public float minX;
    public float maxX;
    /// <summary>
    /// Horizontal step applied once per Update frame, not scaled by deltaTime, so speed depends on
    /// frame rate.
    /// </summary>
    public float vericalSpeed = 0.5f;
    public float jumpMaxForce = 500;

    public GameObject leftArrow;   
    public GameObject rightArrow;   
    private ObjectSequence sprite;
    public GameObject ghostPrefab;

    public AudioClip bg;
    public AudioClip goodFX;
    public AudioClip badFX;

    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;
    private SoundClip bgClip;

    bool goLeft, goRight;

    void Awake () {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        bgClip = sManager.addSound(bg, "BACKGROUND");
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        sManager.getLayerByName("BACKGROUND").Volume = 0.126f;

        sManager.Play(bgClip).loop = true;

        body = GetComponent<Rigidbody2D>();
        sprite = this.gameObject.GetComponent<ObjectSequence>();
        leftArrow.SetActive(false);
        rightArrow.SetActive(false);
        leftArrow.GetOrAddComponent<MouseEventSystem>().MouseEvent += leftMouseEvent;
        rightArrow.GetOrAddComponent<MouseEventSystem>().MouseEvent += rightMouseEvent;

    }
	
    /// <summary>
    /// DOWN also clears the opposite flag so the two buttons never both count as held; UP clears
    /// only this button's flag.
    /// </summary>
    void leftMouseEvent(GameObject target, MouseEventType type){
        if (type == MouseEventType.DOWN)
        {
            this.goRight = false;
            this.goLeft = true;
        }
        
        if (type == MouseEventType.UP)
        {
            this.goLeft = false;
        }
    }
    
    void rightMouseEvent(GameObject target, MouseEventType type){
        if (type == MouseEventType.DOWN)
        {
            this.goLeft = false;
            this.goRight = true;
        }
        
        if (type == MouseEventType.UP)
        {
            this.goRight = false;
        }
    }

    public void addJump()
    {
        //megfogjuk a test y  iranyu aktualis sebessegvektoranak koordinatat
        //ha az 0-nal kisebb, azaz a test esik akkor megallitjuk(EZZEL TERMELODIK KI AZ ELOZOLEG TAROLT ENERGIA)
        if (body.velocity.y < 0)  {
            body.velocity = Vector2.zero;
        }

        //az aktualis sebessegvektort beosztjuk a fixupdate uj meghivasa kozotti idovel es megszorozzuk az objektum tomegevel(m/s2) azaz gyorsulas
        //ezzel megkapjuk az objektum gyorsulasat az acceleration valtozoban
        float acceleration = body.velocity.y / Time.fixedDeltaTime * body.mass;

        //ha az ugrashoz hatarolt maximalis ero nagyobb mint a gyorsulas akkor hozzaadunk egy eroredukcioval lecsokkentett erot
        if (jumpMaxForce - acceleration > 0)
        {
       
            Debug.Log("Will add:" + (jumpMaxForce - acceleration) + " force.");
            // Example: mass 1, fixedDeltaTime 0.02 and upward speed 4 give 4 / 0.02 * 1 = 200, so
            // 500 - 200 = 300 is added; at an upward speed of 10 or more the result reaches 500
            // and no force is added.
            body.AddForce(new Vector2(0, jumpMaxForce - acceleration));
        }
    }
    
    public void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.GetComponent<ParticleSystem>() != null)
        {
            addJump();
            sManager.Play(goodFXClip);
        }
        if (collider.gameObject.name == "hat")
        {
           body.velocity = Vector2.zero;
           body.isKinematic = true;
           this.gameObject.GetComponent<Collider2D>().enabled = false;
           Debug.Log("end game good!");
           die((int)GameState.SUCCESS);
           this.canMove = false;
        }
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        // Landing on the trampoline is ignored; any other collision hides the current sprite,
        // freezes the body and disables the collider, so the death is handled once.
        if (col.gameObject.name == "tramboline")
        {
            return;
        }
        body.isKinematic = true;
        this.sprite.CurrentChild.GetComponent<SpriteRenderer>().enabled = false;
        this.gameObject.GetComponent<Collider2D>().enabled = false;
        GameObject ghost = GameObject.Instantiate(this.ghostPrefab, this.gameObject.transform.position, default(Quaternion));
        TweenCallbackHelper helper = ghost.GetComponentInChildren<TweenCallbackHelper>();
        // The failure result is reported only when the ghost's TweenCallbackHelper raises its
        // event, so the ghost prefab needs one in its children.
        helper.TweenEventGameObject += HandleTweenEventGameObject;
        sManager.Play(badFXClip);
        
    }

    void HandleTweenEventGameObject(GameObject target)
    {
        Debug.Log("end game bad!");
        die((int)GameState.FAIL);           
    }
	
	void Update () {
        if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A) || goLeft)
        {
            moveLeft();
        }
        if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D) || goRight)
        {
            moveRight();
        }
    }

    public void moveLeft()
    {
        if(!this.canMove)
        {
            return;
        }
        Vector3 pos = gameObject.transform.position;
        // A step is taken only if it stays inside the range, so the character can stop short of
        // the edge: minX -3, x -2.8 and step 0.5 give -3.3, so no move.
        if (pos.x - vericalSpeed >= minX) {
            pos.x-= vericalSpeed;
        }
        gameObject.transform.position = pos; 
    }
    
     public void moveRight()
     {
        if(!this.canMove)
        {
            return;
        }
        Vector3 pos = gameObject.transform.position;
        if (pos.x + vericalSpeed <= maxX) {
            pos.x+= vericalSpeed;
        }
        gameObject.transform.position = pos;
     }
}

using UnityEngine;

public class MapMover : MonoBehaviour
{
    public float speed = 0.1f;
    public BirdieControler bird;

    // Update is called once per frame
    void Update()
    {
        // Moves by speed each frame. Past -134.1 it notifies the bird once, then disables itself.
        if (transform.position.x >= -134.1f)
        {
            transform.position -= new Vector3(speed, 0, 0);
        }
        else
        {
            //trebuie sa notific bird ca ii sfarsitul jocului, si opreste miscarea
            bird.doneGame();
            this.enabled = false;
        }

    }
}

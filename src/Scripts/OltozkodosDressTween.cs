/*
 * Scrolls the object left 0.03 units per frame while canMove is true, jumping from x at or below
 * -14.12 back to 14.13 so the rows loop.
 */
using UnityEngine;

public class dressTween : MonoBehaviour
{
    public bool canMove = true;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (canMove)
        {
            gameObject.transform.position =
            new Vector3(gameObject.transform.position.x - 0.03f,
            gameObject.transform.position.y, gameObject.transform.position.z);

            if (gameObject.transform.position.x <= -14.12f)
            {
                gameObject.transform.position = new Vector3(14.13f, gameObject.transform.position.y, gameObject.transform.position.z);
            }
        }
    }
}

/*
 * Records its object's rotation and position at Start so resetMe can restore them. resetMe also
 * sets the body type by name: the listed donut and static7 objects become dynamic, and all others
 * kinematic.
 */
using UnityEngine;
using DG.Tweening;

public class InitPosSaver : MonoBehaviour
{
    Quaternion rotation;
    Vector3 position;
    bool hasPos;
    // Use this for initialization
    void Start()
    {
        hasPos = true;
        rotation = transform.rotation;
        position = transform.position;
    }

    public void resetMe()
    {
        // A call made before Start has run does nothing, because no pose has been recorded yet.
        if (!hasPos)
        {
            return;
        }
        if (gameObject.name == "donut1" || gameObject.name == "donut2" || gameObject.name == "donut3" || gameObject.name == "donut4" || gameObject.name == "donut5" || gameObject.name == "donut6" || gameObject.name == "donut7" || gameObject.name == "static7" || gameObject.name == "static7 (1)" || gameObject.name == "static7 (2)")
        {
            gameObject.GetComponent<Rigidbody2D>().isKinematic = false;
        }
        else
        {
            gameObject.GetComponent<Rigidbody2D>().isKinematic = true;
        }
        transform.rotation = rotation;
        transform.position = position;
    }

    // Update is called once per frame
    void Update()
    {

    }
}

/*
 * Each frame, places the camera at the character's height minus the height it had in Awake, with x
 * fixed at 0 and z at -10.
 */
using UnityEngine;


public class BrarilinJumpCam : MonoBehaviour {

    public BrarilinJumperChar character;
    [ReadOnly] public float yOffset;

    private void Awake()
    {
        this.yOffset = character.transform.position.y;
    }

    void Update () {
        Vector3 pos = character.transform.position;
        pos.x = 0;
        pos.y = pos.y - this.yOffset;
        pos.z = -10;
        this.transform.position = pos;
    }
}

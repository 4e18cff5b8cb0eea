/*
 * Logs the local positions of this object's children as a comma-joined list of `new Vector3(...)`
 * texts that can be pasted into code.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChildPositionPrinter : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        var positions = new List<string>();

        for (int i = 0; i < transform.childCount; i++)
        {
            var child = gameObject.transform.GetChild(i).gameObject;

            // Uses local positions, so the values are relative to this object, and x and y get an
            // `f` suffix.
            positions.Add("new Vector3(" + child.transform.localPosition.x.ToString() + "f," + child.transform.localPosition.y.ToString() + "f," + child.transform.localPosition.z.ToString() + ")");
        }

        Debug.Log("Positions: " + string.Join(",", positions.ToArray()));
    }
}

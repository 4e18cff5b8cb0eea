using UnityEngine;

public class elTunik : MonoBehaviour
{

    void Start()
    {

    }
    /// <summary>
    /// Any colliding object is deactivated; goGame reactivates row items.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D other)
    {
        other.gameObject.SetActive(false);
    }
    // Update is called once per frame
    void Update()
    {

    }
}

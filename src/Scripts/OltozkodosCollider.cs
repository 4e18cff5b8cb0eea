/*
 * While another collider stays in this trigger, calls mainRef.check() once per physics step if any
 * item in the three rows is stopped.
 */
using UnityEngine;

public class collider : MonoBehaviour
{
    public MainDressCode mainRef;

	void Start () {
		
	}
	
	void OnTriggerStay2D(Collider2D other)
	{
        // Assumes five items per row; break stops after the first stopped item found.
        for (int i = 0; i < 5; i++)
        {
            if(!mainRef.sor1[i].GetComponent<dressTween>().canMove)
            {
                mainRef.check();
                break;
            }
            else if(!mainRef.sor2[i].GetComponent<dressTween>().canMove)
            {
                mainRef.check();
                break;
            }
            else if (!mainRef.sor3[i].GetComponent<dressTween>().canMove)
            {
                mainRef.check();
                break;
            }
        }
    }
	
	
	void Update () {
				
	}
}

/*
 * Handles clicks on one object in a guessing round that shares its state through the static
 * `Glob12` fields. A click is right when the object's `ObjectSequence` index equals
 * `Glob12.correct`. A right click plays an effect and sends the object past `firstP` to `myPoint`,
 * moves `obst` to `traseu`, and then resets the objects in `reference` before calling its
 * gamePlay. A wrong click costs a life, and the game ends when none are left.
 */
using UnityEngine;

using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Visual;
using EduUtils.Interface;

public class Check : MainGameScript
{
	public GameObject myPoint;

	public GameObject firstP;

	public GameObject porszivo;

	public GameObject obst;

	public CubeRandom reference;

	public GameObject effectPrefab;

	public GameObject traseu;
	
	public LifeHUD lifeHUD;

    void Start()
    {
        // Adds a new MouseEventSystem rather than reusing an existing one.
        gameObject.AddComponent<MouseEventSystem>().MouseEvent += cubeCheck;


    }

	void cubeCheck(GameObject target, MouseEventType type)
	{        
        // The `Glob12` flags are static, so they gate the clicks of every Check object; a target
        // clicked once is ignored afterwards.
        if (!Glob12.canClick || Glob12.clickedAlready.Contains(target))
            return;

        //click mouse event
        if (type == MouseEventType.CLICK)
		{
			//get objectsequence index
			long num = gameObject.GetComponent<ObjectSequence>().CurrentChildIndex;

			//my code
			if (num == Glob12.correct)
			{
                Glob12.clickedAlready.Add(target);

                GameObject fx = Instantiate(effectPrefab);
                fx.transform.position = gameObject.transform.position;
                fx.GetComponent<SpriteRenderer>().sortingLayerName = "foreground9";

                // Making it kinematic and a trigger stops physics from pushing the object while
                // the tweens move it.
                gameObject.GetComponent<Rigidbody2D>().isKinematic = true;
                gameObject.GetComponent<PolygonCollider2D>().isTrigger = true;
                gameObject.GetComponent<SpriteRenderer>().sortingLayerName = "foreground1";
                // Blocks all further clicks; nothing in this class sets the flag back.
                Glob12.canClick = false;

                iTween.ScaleTo(gameObject, iTween.Hash("x",0.35f,"y", 0.35f, "time", 1f));
				iTween.MoveTo(gameObject, iTween.Hash("x", firstP.transform.position.x, "y", firstP.transform.position.y, "time",0.3f,"easetype","linear"));
				// The 0.3 s delay equals the MoveTo time, so the next move starts as the first one
				// ends; reload then follows after 0.3 + 1.0 + 6.5 = 7.8 s.
				Invoke("nextMove", 0.3f);
				Debug.Log("ok");
                reference.sManager.Play(reference.goodFXClip);

            }
            else
				{
				// A return value of 0 ends the round through die(0).
				if(lifeHUD.decreaseLifes() == 0)
						{
							Debug.Log("end game bad!");
                     Glob12.canClick = false;                
                     die(0);
				    }else{
                            Debug.Log("bad click");
                            // A wrong target is also recorded, so clicking it again costs no
                            // further life.
                            Glob12.clickedAlready.Add(target);

                         reference.sManager.Play(reference.badFXClip);
                         }

			}

                     

	}

}
	
//my code
void nextMove(){
	iTween.MoveTo(gameObject, iTween.Hash("x", myPoint.transform.position.x, "y", myPoint.transform.position.y, "time", 0.3f, "easetype", "linear"));
	Invoke("eltunik", 1.0f);
}

void eltunik(){
	iTween.MoveTo(obst, iTween.Hash("x",traseu.transform.position.x, "y", traseu.transform.position.y, "time" , 0.6f, "easetype", "linear"));
	Invoke("reload", 6.5f);
}	

	void reload(){
		// Resets exactly the first six entries of `reference.obj`, so that array needs at least
		// six entries.
		for(int i=0; i< 6;i++){
			Rigidbody2D rb = reference.obj[i].GetComponent<Rigidbody2D>();
			rb.velocity = Vector2.zero;
			rb.angularVelocity = 0.0f;
			rb.isKinematic = true;
		}
		reference.gamePlay();
	}
}

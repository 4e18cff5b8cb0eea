/*
 * Holds one fruit's sprite, collider, animator and point value. It raises FruitComplete when
 * doneAnim or dispatchDone runs, and it shows its sprite one frame after showOnNextFrame is set.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;
using EduUtils.Events;

public class Fruit : MonoBehaviour {

	public SpriteRenderer sRenderer;
	public Collider2D fruitCollider;
	public float pointValue;
	public event UnityAction<Fruit> FruitComplete;
	public MouseEventSystem mEvent;
	public Animator animator;
	public bool showOnNextFrame=false;

	public void Awake() 
	{
		mEvent = gameObject.AddComponent<MouseEventSystem> ();
	}

	public void setValue(float value)
	{
		pointValue = value;
	}

	public void doneAnim()
	{
		animator.enabled = false;
		dispatchDone ();
	}

	public void dispatchDone()
	{
		if (FruitComplete != null) {
			FruitComplete.Invoke (this);
		}
	}

	void Update()
	{
		if (showOnNextFrame) {
			showOnNextFrame = false;
			StartCoroutine (showFriut ());
		}
	}

	IEnumerator showFriut()
	{
		yield return 0;
		sRenderer.enabled = true;
	}
}

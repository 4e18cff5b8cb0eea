/*
 * Board element. Explode hides the sprite and starts an explosion, selection runs looping shake
 * tweens that deselection rewinds and kills, and an element of type 4 or above leaves the board
 * along a fixed path when it bottoms out. A static counter shared by all instances counts finished
 * paths and calls Crush.instance.endGame at the fourth; the candy generator's Awake resets it to
 * 0.
 */
using UnityEngine;
using DG.Tweening;

public class BrarilinCrushElement : CrushCandyElement
{
	public GameObject explosionObject;
	public Animator explosionAnimation;
	public ExplosionEvent explosionEvent;

	private SpriteRenderer sRenderer;
	private Tweener shakePosition;
	private Tweener shakeRotation;
	public static int bottomedOutTools;


	void Awake()
	{
		sRenderer = (SpriteRenderer)gameObject.GetComponent ("SpriteRenderer");
	}

	override public void Explode()
	{
		matchable = false;
		isBlocking = true;
		sRenderer.enabled = false;
		explosionObject.SetActive (true);
		explosionAnimation.enabled = true;
	}

	// Called when the element is selected by player
	override public void Selected()
	{
		// Both shakes loop forever through SetLoops(-1), so UnSelected must kill them; the
		// references are kept for that.
		shakePosition = transform.DOShakePosition(0.5f, new Vector3(0, 0.08f), 1, 200, false, true).SetEase(Ease.Linear).SetLoops(-1);
		shakeRotation = transform.DOShakeRotation(0.2f, new Vector3(0, 0, 10), 1, 200, true).SetEase(Ease.Linear).SetLoops(-1);
	}

	// Called when the element is deselected
	override public void UnSelected()
	{
		if (shakePosition != null)
		{
			// Goto(0) rewinds the shake to its starting pose before the kill, leaving the element
			// where the shake began.
			shakePosition.Goto(0);
			shakePosition.Kill(true);
		}

		if (shakeRotation != null)
		{
			shakeRotation.Goto(0);
			shakeRotation.Kill(true);
		}

		shakePosition = null;
		shakeRotation = null;
	}

	public override bool BottomedOut()
	{
		// Type minus four picks the path, so type 4 uses path0 and type 7 uses path3.
		if (type >= 4)
		{
			Vector3[] path0 = {
				new Vector3(-0.7458082f, -4.819166f, 0),
				new Vector3(-4.991108f, -5.028747f, 0),
				new Vector3(-6.356556f, -3.693386f, 0),
				new Vector3(-6.675596f, -2.067705f, 0),
				new Vector3(-6.643221f, -1.253918f, 0),
				new Vector3(-6.517903f, 0.03483992f, 0)
			};
			Vector3[] path1 = {
				new Vector3(0.9070262f, -4.897545f, 0),
				new Vector3(6.662451f, -4.962032f, 0),
				new Vector3(6.597965f, -3.543328f, 0),
				new Vector3(6.340019f, -2.463178f, 0),
				new Vector3(6.64633f, -1.270176f, 0),
				new Vector3(6.694695f, 0.08404172f, 0)
			};
			Vector3[] path2 = {
				new Vector3(-0.8763762f, -4.881782f, 0),
				new Vector3(-7.870615f, -5.005696f, 0),
				new Vector3(-8.393806f, -2.981772f, 0),
				new Vector3(-8.14598f, -1.839013f, 0),
				new Vector3(-8.614098f, 0.1023017f, 0),
				new Vector3(-8.201053f, 1.561729f, 0),
				new Vector3(-7.650325f, 3.172608f, 0),
				new Vector3(-7.567716f, 3.957395f, 0)
			};
			Vector3[] path3 = {
				new Vector3(1.533704f, -5.021936f, 0),
				new Vector3(7.470529f, -4.893495f, 0),
				new Vector3(8.344519f, -4.146955f, 0),
				new Vector3(8.3396f, -2.756252f, 0),
				new Vector3(8.844994f, -0.6081978f, 0),
				new Vector3(8.723935f, 0.6663718f, 0),
				new Vector3(6.81996f, 1.996551f, 0),
				new Vector3(6.267811f, 2.971911f, 0),
				new Vector3(7.185105f, 4.026014f, 0),
				new Vector3(8.597956f, 4.068828f, 0)
			};

			Vector3[][] pathlist = {path0, path1, path2, path3};
			// Detached from its parent, so movement of the parent no longer carries the element
			// while it follows the path.
			transform.parent = null;

			transform.DOMove (new Vector3 (0, -3.65f), 0.7f);
			transform.DOPath(pathlist[type - 4], 2, PathType.CatmullRom, PathMode.TopDown2D).OnComplete(doneMove);


			return true;
		}
		return false;

	}

	private void doneMove()
	{
		// The equality test fires only once, when the fourth path finishes, because later
		// increments pass 4.
		bottomedOutTools++;
		if (bottomedOutTools == 4)
		{
			Crush.instance.endGame ();
		}
	}
}

/*
 * Platform that, on its first landing, shifts its leaf's tint over vanishAfter seconds and then
 * plays a one-second burn, after which its effector and colliders switch off. Twelve seconds
 * later, doReset restores the tint, effector and colliders and clears the stored tween kill
 * delegates, so the next landing starts a fresh cycle. A non-null func3 marks a cycle in progress.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using EduUtils.Interface;
using EduUtils.GameUtil;


public class VanishingPlatform : Platform {

	public float vanishAfter = 3;

	public PlatformEffector2D effector;
	public _2dxFX_ColorRGB colorEffect;
	public _2dxFX_DestroyedFX burnEffect;
	public GameObject leaf;

	private Tweener doTween1 = null;
	private Tweener doTween2 = null;
	private Tweener doTween3 = null;

	private delegate void TweenKillFunc(bool force = false);
	private TweenKillFunc func1 = null;
	private TweenKillFunc func2 = null;
	private TweenKillFunc func3 = null;
	
	public new void Start() {
		base.Start();
		colorEffect = leaf.AddComponent<_2dxFX_ColorRGB>();
		colorEffect._ColorR = -0.35f;
		colorEffect._ColorG = -0.24f;
		colorEffect._ColorB = -1f;
	}
	public override void addPlayer(JumperPlayer player) {
		base.addPlayer(player);
		// Later landings during a cycle only reparent the player.
		if (func3 != null) return;
		burnEffect = gameObject.AddComponent<_2dxFX_DestroyedFX>();
		// Each tween's Kill is stored so doReset can stop it.
		func1 = (doTween1 = DOTween.To(setRed, colorEffect._ColorR, 1f, vanishAfter)).Kill;
		func2 = (doTween2 = DOTween.To(setGreen, colorEffect._ColorG, -1f, vanishAfter)).Kill;
		// The burn waits out the vanishAfter fade, and its completion calls destroyDone.
		func3 = (doTween3 = DOTween.To(setDestroyed, 0f, 1f, 1f).SetDelay(vanishAfter).OnComplete(destroyDone)).Kill;
	}
	void setRed(float val) {
		colorEffect._ColorR = val;
	}
	void setGreen(float val) {
		colorEffect._ColorG = val;
	}
	void setDestroyed(float val) {
		burnEffect.Destroyed = val;
	}

	// is used as event handler, if a naming change happens on the effect, change this as well
	private void destroyDone() {
		effector.enabled = false; 
		foreach (var c in GetComponents<Collider2D>()) {
			c.enabled = false;
		}
		StartCoroutine(reset(12));
	}
	
	IEnumerator reset(float delay) {
		yield return new WaitForSeconds(delay);
		doReset();
	}

	private void doReset () {
		if (gameObject.GetComponent<_2dxFX_DestroyedFX>()!= null) {
			// The burn component is removed at once, so a later landing can add a fresh one.
			DestroyImmediate(burnEffect);
		}
		DOTween.Kill(gameObject,true);
		colorEffect = leaf.GetOrAddComponent<_2dxFX_ColorRGB>();
		colorEffect._ColorR = -0.35f;
		colorEffect._ColorG = -0.24f;
		colorEffect._ColorB = -1f;
		effector.enabled = true; 
		// Killing the stored tweens and nulling their delegates lets addPlayer start a fresh
		// cycle.
		if (func1 != null) func1();
		if (func2 != null) func2();
		if (func3 != null) func3();
		func1 = null;
		func2 = null;
		func3 = null;
		foreach (var c in GetComponents<Collider2D>()) {
			c.enabled = true;
		}
	}
}

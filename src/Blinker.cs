/*
 * Flashes an object by flipping the RGB channels of its _2dxFX_ColorRGB component between zero and
 * targetColor every blinkSpeed seconds, from startBlink until stopBlink.
 */
using UnityEngine;

public class Blinker : MonoBehaviour {

	public float blinkSpeed = 0.5f;
	public float targetColor = 0.15f;

	private _2dxFX_ColorRGB effect;

	void Awake() {
		effect = GetComponent<_2dxFX_ColorRGB>();
	}

	public void startBlink() {
		InvokeRepeating("doBlink",0, blinkSpeed);
	}
	public void stopBlink() {
		// Cancels every pending Invoke on this component, not only doBlink.
		CancelInvoke();
	}

	private void doBlink() {
		if(effect._ColorR == 0) {
			effect._ColorR = targetColor;
			effect._ColorG = targetColor;
			effect._ColorB = targetColor;
		}
		else {
			effect._ColorR = 0f;
			effect._ColorG = 0f;
			effect._ColorB = 0f;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

/*
 * Gathers this object's Fruit children and hides them all. Each startFruit call picks a random
 * fruit that is not active, starts its grow animation and keeps it in activeFruits until its
 * FruitComplete event hides it again. doClean hides every fruit and blocks any further starts.
 */
using UnityEngine;
using System.Collections.Generic;
using EduUtils.GameUtil;

public class FruitTree : MonoBehaviour {

	bool deactivated=false;

	public List<Fruit> activeFruits=new List<Fruit>();
	public List<Fruit> fruits=new List<Fruit>();

	Randomizer fruitRandom;


	void Awake()
	{
		foreach(Transform child in transform)
		{
			Fruit fr = child.gameObject.GetComponent<Fruit> ();
			if (fr != null) {
				fruits.Add (fr);
			}
		}
		fruitRandom = new Randomizer (1, fruits.Count, true);

		foreach (Fruit fr in fruits) {
			deactivateFruit (fr);
		}
	}

	public Fruit startFruit()
	{
		// Without this check the retry loop below could not find an inactive fruit once all of
		// them are active.
		if (activeFruits.Count >= fruits.Count || deactivated) {
			return null;
		}
		Fruit frToActivate=null;
		bool isFound = false;
		while (!isFound) 
		{
			isFound = true;
			// getRandom's value is used as a 1-based index into fruits.
			frToActivate = fruits[fruitRandom.getRandom () - 1];
			if (activeFruits.Contains (frToActivate)) {
				isFound = false;
			}
		}

		activateFruit (frToActivate);

		activeFruits.Add (frToActivate);
		frToActivate.FruitComplete += fruitComplete;
		return frToActivate;
	}

	void fruitComplete(Fruit fruit)
	{
		activeFruits.Remove (fruit);
		deactivateFruit (fruit);
	}

	void activateFruit(Fruit fruit)
	{
		fruit.animator.enabled = true;
		fruit.animator.Play ("StartGrow", -1, 0.0f);
		// The sprite stays hidden until Fruit.Update sees this flag and enables it one frame
		// later.
		fruit.showOnNextFrame = true;
		fruit.fruitCollider.enabled = true;
	}

	void deactivateFruit(Fruit fruit)
	{
		fruit.animator.enabled = false;
		fruit.sRenderer.enabled = false;
		fruit.fruitCollider.enabled = false;
	}

	public void doClean ()
	{
		foreach (Fruit fr in fruits) {
			deactivateFruit (fr);
		}
		activeFruits = new List<Fruit> ();
        deactivated = true;
	}
}

/*
 * Hands out crush elements: mostly a random candy from candiePrefabs, sometimes the next tool.
 * Awake must run first to reset the shared tool counter and build the randomizer.
 */
using System;
using EduUtils.GameUtil;
using UnityEngine;

[Serializable]
public class BrarilinCandyGenerator : ICandyGenerator
{
	public CrushCandyElement[] candiePrefabs;
	public CrushCandyElement[] toolPrefabs;

	private Randomizer candyRandom;

	public int given;
	public int toolsGiven;
	private const int toGiveBeforeTool = 50;

	public void Awake()
	{
		BrarilinCrushElement.bottomedOutTools = 0;
		candyRandom = new Randomizer (1, candiePrefabs.Length, true);
	}

	override public CrushCandyElement getElement()
	{
		// Each tool goes out once, in array order, when given is 150, 200, 250 and so on.
		if (given % toGiveBeforeTool == 0 && given > 100 && toolsGiven < toolPrefabs.Length)
		{
			toolsGiven++;
			given++;
			return toolPrefabs [toolsGiven -1];
		}
		given++;
		return candiePrefabs[candyRandom.getRandom(false)-1];
	}
}

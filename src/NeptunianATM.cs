/*
 * Runs a currency-exchange exercise. putQ picks a target sum, shows it as a greedy split into lei
 * banknotes, and deals random Neptunian banknotes until some two of them reach that sum. The
 * player toggles Neptunian notes by clicking them and then presses the checker. doCheck sums the
 * selected notes and either takes a life or plays a particle effect. When that effect finishes,
 * goodEffectDone asks the next question or wins the game after toAsk correct answers, and canClick
 * blocks input while the effect plays.
 */
using EduUtils.Common;
using EduUtils.Events;
using UnityEngine;
using System.Collections.Generic;
using EduUtils.GameUtil;
using EduUtils.Interface;
using DG.Tweening;
using EduUtils.Visual;
using EduUtils.Sound;

public class NeptunianATM : MainGameScript {
	public ObjectSequence[] leiBanknotes;
	public ObjectSequence[] neptunianBanknotes;
	public GameObject checker;
	public float maxValue;
	public ParticleSystemCleaner effectPrefab;
	public int toAsk = 2;
	public int asked;

	[ReadOnly]public int targetResult;
	[ReadOnly]public bool canClick = true;

	public AudioClip bg;
	public AudioClip goodFX;
	public AudioClip badFX;
	public AudioClip clickFX;
	
	public LifeHUD lifeHUD;
	/// <summary>
	/// Denominations in ascending order; putQ's greedy split walks them from the end, so the order
	/// matters.
	/// </summary>
	private int[] leiBanknoteTypes = {1, 5, 10};
	private int[] validResults;
	private Randomizer resultRandom;
	private List<GameObject> selectedNep = new List<GameObject>();
	private SoundManager sManager = null;
	private SoundClip goodFXClip = null;
	private SoundClip badFXClip = null;
	private SoundClip bgClip = null;
	private SoundClip clickFXClip = null;
	
	private void Awake(){
		SoundManager.reset();
		sManager = SoundManager.getInstance();
		bgClip =  sManager.addSound(bg,"BACKGROUND");
		goodFXClip =  sManager.addSound(goodFX,"SFX");
		badFXClip =  sManager.addSound(badFX,"SFX");
		clickFXClip =  sManager.addSound(clickFX,"SFX");
		sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
		sManager.Play(bgClip).loop = true;


		if (DificultyLevel.SelectedDifficulty == 0) {
			// Difficulty 0 asks for 2 or 5; other levels ask for 5, 6 or 10.
			validResults = new int[]{2, 5};
		} else {
			validResults = new int[]{5, 6, 10};
			maxValue = 10f;
		}
		resultRandom = new Randomizer(1, validResults.Length, true);


		checker.AddComponent<MouseEventSystem>().MouseEvent += doCheck;
		
		putQ();
	}

	private void doCheck(GameObject target, MouseEventType type) {
		if (!canClick || type != MouseEventType.CLICK)
			return;
		bool res = true;
		// An empty selection counts as wrong, the same as a wrong sum.
		if (selectedNep.Count > 0) {
			List<int> leiValues = new List<int>();
			foreach (GameObject obj in selectedNep) {
				var sq = obj.transform.parent.gameObject.GetComponent<ObjectSequence>();
				// A note's value is its parent sequence's child index plus one, e.g. index 4
				// counts as 5.
				leiValues.Add((int)sq.CurrentChildIndex + 1);
			}
			if (calcSum(leiValues.ToArray()) == targetResult) {
				res = true;
			} else {
				res = false;
			}
		} else {
			res = false;
		}
		if (!res) {
			// decreaseLifes returns the lives left; at 0 the game ends as a loss.
			if (lifeHUD.decreaseLifes() == 0) {
				Debug.Log("end game bad!");
				die(0);
				return;			
			}
			Debug.Log("bad click");
			sManager.Play(badFXClip);
		} else {
			Debug.Log("Good click!");
			canClick = false;
			// Moving on waits for the effect's ParticleSystemDone event rather than happening
			// here.
			var effect = Instantiate(effectPrefab);
			effect.ParticleSystemDone += goodEffectDone;
			sManager.Play(goodFXClip);
		}
	}

	private void goodEffectDone(ParticleSystemEvent target) {
		asked++;
		if (asked < toAsk) {
			putQ();
			canClick = true;
		} else {
			Debug.Log("End game good!");
			die(1);
		}
	}
	private void putQ(){
		// getRandom's result is used as a 1-based index into validResults.
		targetResult = validResults[resultRandom.getRandom(false) - 1];

		foreach (ObjectSequence seq in leiBanknotes) {
			seq.gameObject.SetActive(false);
		}
		foreach (ObjectSequence seq in neptunianBanknotes) {
			seq.gameObject.SetActive(false);
		}
		// Selections from the previous question are dropped.
		selectedNep = new List<GameObject>();
		// HAVING BUILD THE LEI PART...
		int rest = targetResult;
		List<int> lei = new List<int>();
		int typeIndex = leiBanknoteTypes.Length - 1;
		// Greedy split from the largest note down: 6 takes 5 then 1, giving [5, 1], and 2 gives
		// [1, 1]; the loop stops as soon as rest reaches 0.
		while (typeIndex >= 0) {
			if (rest > 0) {
				if (leiBanknoteTypes[typeIndex] > rest) {
					typeIndex--;
				} else {
					rest -= leiBanknoteTypes[typeIndex];
					lei.Add(leiBanknoteTypes[typeIndex]);
				}
			} else {
				typeIndex = -1;
			}
		}
		Debug.Log(targetResult.ToString() + " decomposed to: " + ArrayUtils.ArrayToString(lei.ToArray()));
		for (int i = 0; i < lei.Count; i++) {
			leiBanknotes[i].gameObject.SetActive(true);
			// Each lei note shows the child whose index matches its denomination, e.g. 5 shows
			// child 1, so leiBanknotes needs a slot for every note in the split.
			leiBanknotes[i].CurrentChildIndex = (uint)System.Array.IndexOf(leiBanknoteTypes, lei[i]);
		}
		// HAVING BUILD THE NEP PART...
		bool done = false;
		Randomizer random = new Randomizer(1, 7, true);
		// Neptunian notes are redealt until checkHasResult finds a pair that reaches the target,
		// so every question has a two-note answer.
		while (!done) {
			List<int> valueList = new List<int>();
			done = true;
			for (int i = 0; i < neptunianBanknotes.Length; i++) {
				neptunianBanknotes[i].gameObject.SetActive(true);
				neptunianBanknotes[i].CurrentChildIndex = (uint)random.getRandom(false) - 1;
				// An enabled color change marks a note as unselected; nepClickHandler disables it
				// when the note is selected.
				neptunianBanknotes[i].CurrentChild.GetComponent<_2dxFX_ColorChange>().enabled = true;
				valueList.Add(random.randomRule.getLastBlock());
				var mes = neptunianBanknotes[i].CurrentChild.GetOrAddComponent<MouseEventSystem>();
				// Removing before adding keeps a single subscription when the same child is reused
				// across questions.
				mes.MouseEvent -= nepClickHandler;
				mes.MouseEvent += nepClickHandler;
			}
			done = checkHasResult(targetResult, valueList.ToArray());
		}
	}

	private void nepClickHandler(GameObject target, MouseEventType type) {
		if (type == MouseEventType.CLICK) {
			if (!canClick)
				return;
			sManager.Play(clickFXClip);
			// Clicking a selected note again deselects it and restores its color change.
			if (selectedNep.Contains(target)) {
				selectedNep.Remove(target);
				target.GetComponent<_2dxFX_ColorChange>().enabled = true;
			} else {
				target.GetComponent<_2dxFX_ColorChange>().enabled = false;
				selectedNep.Add(target);
			}
		}
	}

	private bool checkHasResult(int targetResult, int[] values) {
		for (int i = 0; i < values.Length; i++) {
			for (int j = 0; j < values.Length; j++) {
				// Only distinct positions are paired; e.g. target 4 with values [2, 3] fails,
				// because a 2 cannot be used twice.
				if (i!=j && values[i] + values[j] == targetResult) {
					return true;
				}
			}
		}
		return false;
	}
	private int calcSum(int[] valueArray) {
		int res = 0;
		for (int i = 0; i < valueArray.Length; i++) {
			res+=valueArray[i];
		}
		return res;
	}
}

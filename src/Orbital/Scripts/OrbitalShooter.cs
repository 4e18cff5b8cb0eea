/*
 * Runs a cannon game in which projectiles carry the number on display and score only on an orbiter
 * with that number. Orbiters are prefab instances moving along DOTweenPath tweens on two orbits.
 * Each orbiter's number is the last underscore segment of its name, and every check parses it from
 * there. Update adds orbiters on a timer, fires toward the mouse and keeps an orbiter with the
 * current number present. A coroutine changes the number every 15 seconds. Fifteen correct hits
 * win with die(1), and running out of lives ends with die(0).
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using DG.Tweening;

public class OrbitalShooter : MainGameScript
{


	/// <summary>
	/// Draws the 1-based prefab index, which also becomes the orbiter's number; Awake narrows the
	/// range to 1-5 on the easier difficulty.
	/// </summary>
	Randomizer orbiterRandom = new Randomizer(1, 9, true);
	/// <summary>
	/// A roll of 50 or less puts a new orbiter on orbit 2 while that orbit has room.
	/// </summary>
	Randomizer orbiterTypeRandom = new Randomizer(1, 100, true);
	/// <summary>
	/// Picks a start time along each orbit's path tween.
	/// </summary>
	Randomizer timeRandom1 = new Randomizer(1, MAX_TIME_1, true);
	Randomizer timeRandom2 = new Randomizer(1, MAX_TIME_2, true);

	/// <summary>
	/// Seconds between timed additions, starting count, path time limits, orbit 2 capacity and the
	/// cap on orbiters alive at once.
	/// </summary>
	const int ORBITER_ADD_INTERVAL = 10;
	const int START_WITH = 10;
	const int MAX_TIME_1 = 40;
	const int MAX_TIME_2 = 26;
	const int MAX_ON_ORBIT_2 = 5;
	const int MAX_TOTAL = 10;

	/// <summary>
	/// The number carried by new projectiles and shown by numberSprite; 9 holds only until Start
	/// calls changeNumber.
	/// </summary>
	int currentNumber = 9;

	float lastAddedTime = 0f;
	int currentOrbiterId = 0;

	public List<GameObject> orbit1 = new List<GameObject>();
	public List<GameObject> orbit2 = new List<GameObject>();

	
	public LifeHUD lifeHUD;

	SoundManager sManager;

	SoundClip goodFXClip;
	SoundClip badFXClip;
	SoundClip bgClip;
	SoundClip shootFXClip;
	SoundClip popUpFXClip;
	SoundClip numberChangedFXClip;

	
	public AudioClip bg;
	public AudioClip goodFX;
	public AudioClip badFX;
	public AudioClip shootFX;
	public AudioClip popUpFX;
	public AudioClip numberChangedFX;

	public LookAtMouse cannon;

	public GameObject[] orbit1Prefabs;

	public GameObject[] orbit2Prefabs;

	public GameObject poofFXPrefab;
	public GameObject projectilePrefab;
	public GameObject explosionPrefab;

	bool gameDone = false;
	/// <summary>
	/// Counts correct hits; the game is won at MAX_TOTAL + 5 = 15.
	/// </summary>
	int orbitersHit = 0;

	public SpriteRenderer numberSprite;

	public GameObject badPoofPrefab;

	public Sprite[] numbers;

	DOTweenPath path;

	void Awake()
	{

		SoundManager.reset();
		sManager = SoundManager.getInstance();

		bgClip = sManager.addSound(bg, "BACKGROUND");
		goodFXClip = sManager.addSound(goodFX, "SFX");
		badFXClip = sManager.addSound(badFX, "SFX");
		shootFXClip = sManager.addSound(shootFX, "SFX");
		popUpFXClip = sManager.addSound(popUpFX, "SFX");
		numberChangedFXClip = sManager.addSound(numberChangedFX, "SFX");

		sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
		sManager.Play(bgClip).loop = true;


		//EASIER DIFFICULTY
		if (DificultyLevel.SelectedDifficulty == 0)
		{
			orbiterRandom = new Randomizer(1, 5, true);
		}
		else
		{
			orbiterRandom = new Randomizer(1, 9, true);
		}






	}
	void Start()
	{
		// Placement can fail, so fewer than ten orbiters may start.
		for (int i = 0; i < START_WITH; i++) addOrbiter(false);
		changeNumber();
		StartCoroutine(doChangeNumber());
	}

	IEnumerator doChangeNumber()
	{
		yield return new WaitForSeconds(15f);
		if (!gameDone)
		{
			changeNumber();
			StartCoroutine(doChangeNumber());
		}
	}

	void changeNumber()
	{
		sManager.Play(numberChangedFXClip);


		List<int> currentNumbers = new List<int>();
		foreach (GameObject g in orbit1)
		{
			// Example: the name orbiter3_2_7 splits into orbiter3, 2 and 7, so the value is 7.
			int val = int.Parse(g.name.Split('_')[g.name.Split('_').Length - 1]);
			currentNumbers.Add(val);
		}
		foreach (GameObject g in orbit2)
		{
			int val = int.Parse(g.name.Split('_')[g.name.Split('_').Length - 1]);
			currentNumbers.Add(val);
		}
		// Picking among the numbers already on orbit means the new number always has a target.
		if (currentNumbers.Count > 0)
		{
			Randomizer pickNumber = new Randomizer(1, currentNumbers.Count, true);
			currentNumber = currentNumbers[pickNumber.getRandom() - 1];
			numberSprite.sprite = numbers[currentNumber - 1];
			numberSprite.GetComponent<_2dxFX_ColorRGB>()._ColorR = 1;
			numberSprite.GetComponent<_2dxFX_ColorRGB>()._ColorG = -1;
			numberSprite.GetComponent<_2dxFX_ColorRGB>()._ColorB = -1;
			// Starts a flash: the sprite is tinted with R 1 and G and B -1, then back0 to back4
			// switch between normal and tinted every 0.2 s, ending normal after one second.
			Invoke("back0", 0.2f);
		}
		else
		{
			Debug.LogWarning("Could not change number, no orbiters");
		}
	}
	void back0()
	{
		numberSprite.GetComponent<_2dxFX_ColorRGB>()._ColorR = 0;
		numberSprite.GetComponent<_2dxFX_ColorRGB>()._ColorG = 0;
		numberSprite.GetComponent<_2dxFX_ColorRGB>()._ColorB = 0;
		Invoke("back1", 0.2f);
	}
	void back1()
	{
		numberSprite.GetComponent<_2dxFX_ColorRGB>()._ColorR = 1;
		numberSprite.GetComponent<_2dxFX_ColorRGB>()._ColorG = -1;
		numberSprite.GetComponent<_2dxFX_ColorRGB>()._ColorB = -1;
		Invoke("back2", 0.2f);
	}
	void back2()
	{
		numberSprite.GetComponent<_2dxFX_ColorRGB>()._ColorR = 0;
		numberSprite.GetComponent<_2dxFX_ColorRGB>()._ColorG = 0;
		numberSprite.GetComponent<_2dxFX_ColorRGB>()._ColorB = 0;
		Invoke("back3", 0.2f);
	}
	void back3()
	{
		numberSprite.GetComponent<_2dxFX_ColorRGB>()._ColorR = 1;
		numberSprite.GetComponent<_2dxFX_ColorRGB>()._ColorG = -1;
		numberSprite.GetComponent<_2dxFX_ColorRGB>()._ColorB = -1;
		Invoke("back4", 0.2f);
	}
	void back4()
	{
		numberSprite.GetComponent<_2dxFX_ColorRGB>()._ColorR = 0;
		numberSprite.GetComponent<_2dxFX_ColorRGB>()._ColorG = 0;
		numberSprite.GetComponent<_2dxFX_ColorRGB>()._ColorB = 0;
	}

	void addOrbiter(bool tweenIn, int oTypes = -1)
	{
		if (orbit1.Count + orbit2.Count >= MAX_TOTAL) return;

		bool inOrbit2 = false;
		if (orbit2.Count < MAX_ON_ORBIT_2)
		{
			if (orbiterTypeRandom.getRandom() <= 50)
			{
				inOrbit2 = true;
			}
		}

		GameObject[] orbiterPrefabs = orbit1Prefabs;
		List<GameObject> orbit = orbit1;
		Randomizer timeRandom = timeRandom1;
		if (inOrbit2)
		{
			orbiterPrefabs = orbit2Prefabs;
			orbit = orbit2;
			timeRandom = timeRandom2;
		}
		GameObject go;
		if (oTypes == -1)
		{
			go = Instantiate(orbiterPrefabs[orbiterRandom.getRandom() - 1]);
		}
		else
		{
			go = Instantiate(orbiterPrefabs[oTypes - 1]);
		}



		Tween tween = go.GetComponent<DOTweenPath>().GetTween();
		bool running = false;
		int j = 0;
		// Tries up to ten random start times. A try is rejected if any orbiter on the same orbit
		// has a rounded elapsed time inside the range from one below to one above timeRandom's
		// getLastBlock value. Example: a value of 12 gives 11-13, so an orbiter at 12.4 s (rounded
		// to 12) forces another try.
		while (!running)
		{
			tween.Goto(timeRandom.getRandom(), true);
			running = true;

			NumberRange currentRange = new NumberRange(timeRandom.randomRule.getLastBlock() - 1, timeRandom.randomRule.getLastBlock() + 1);
			foreach (GameObject alreadyOnOrbit in orbit)
			{
				if (currentRange.verify(Mathf.RoundToInt(alreadyOnOrbit.GetComponent<DOTweenPath>().GetTween().Elapsed(false))))
				{
					running = false;
				}
			}

			// After ten failures the orbiter is destroyed and lastAddedTime is reset, so the timed
			// add waits a full interval again.
			if (!running && ++j >= 10)
			{
				if (tweenIn)
				{
					Debug.Log("Couldnt find good place for orbitter");
				}
				removeOrbiter(go);
				lastAddedTime = Time.time;
				return;
			}
		}



		go.AddComponent<ColliderEventSystem>().TriggerEntered += orbiterHitByProjectile;


		if (oTypes == -1)
		{
			// Names follow orbiter<id>_<orbit>_<number>; the number must stay the last segment
			// because every check reads it from there.
			go.name = "orbiter" + currentOrbiterId + "_" + (inOrbit2 ? "2" : "1") + "_" + orbiterRandom.randomRule.getLastBlock();
		}
		else
		{
			go.name = "orbiter" + currentOrbiterId + "_" + (inOrbit2 ? "2" : "1") + "_" + oTypes;
		}
		currentOrbiterId++;
		orbit.Add(go);
		// Timed and forced additions pop in from zero scale with a bounce, followed by a poof and
		// a sound 0.2 s later.
		if (tweenIn)
		{
			go.transform.localScale = Vector3.zero;
			go.transform.DOScale(1, 1).SetEase(Ease.OutBounce);
			StartCoroutine(setCurrentFXPos(go));
		}

	}

	void orbiterHitByProjectile(ColliderEventSystem eventTarget, Collider2D other)
	{

		OrbitalProjectile projectile = other.gameObject.GetComponent<OrbitalProjectile>();
		// Contacts from anything other than a projectile are ignored.
		if (projectile == null) return;

		int val = int.Parse(eventTarget.gameObject.name.Split('_')[eventTarget.gameObject.name.Split('_').Length - 1]);

		Debug.Log("projectile with value: " + projectile.value + " hit orbiter with value: " + val);

		// Matching numbers score. Otherwise decreaseLifes costs a life, and a result of zero ends
		// the game with die(0).
		if (val == projectile.value)
		{
			orbitersHit++;
			GameObject fx = Instantiate(explosionPrefab);
			fx.transform.position = eventTarget.gameObject.transform.position;
			fx.GetComponent<ParticleSystemCleaner>().ParticleSystemDone += checkDone;
			StartCoroutine(removeOrbiter(eventTarget.gameObject, 0.5f));
			// Disabling the collider and pausing the movement keep the orbiter from being hit a
			// second time during the 0.5 s before removal.
			eventTarget.GetComponent<Collider2D>().enabled = false;
			eventTarget.gameObject.transform.DOPause();

			sManager.Play(goodFXClip);

			// The win stops play at once, but die(1) waits in checkDone until the explosion's
			// ParticleSystemDone event fires.
			if (orbitersHit == MAX_TOTAL+5)
			{
				gameDone = true;
				DOTween.PauseAll();
				cannon.enabled = false;
			}

		}
		else if (lifeHUD.decreaseLifes() == 0)
		{
			Debug.Log("end game bad!");
			die(0);
		}
		else
		{
			Debug.Log("bad click");
			GameObject fx = Instantiate(badPoofPrefab);
			fx.transform.position = projectile.gameObject.transform.position;

			sManager.Play(badFXClip);
		}
		Destroy(projectile.gameObject);
	}

	void checkDone(ParticleSystemEvent target)
	{
		if (orbitersHit == MAX_TOTAL+5)
		{
			die(1);
			Debug.Log("Game is done!");
		}
	}

	IEnumerator setCurrentFXPos(GameObject orbiter)
	{
		yield return new WaitForSeconds(0.2f);

		Instantiate(poofFXPrefab, orbiter.transform.position, new Quaternion());

		sManager.Play(popUpFXClip);
	}

	IEnumerator removeOrbiter(GameObject orbiter, float delay)
	{
		yield return new WaitForSeconds(delay);
		removeOrbiter(orbiter);
	}

	/// <summary>
	/// Removes the orbiter from whichever orbit list holds it; Remove on the other list changes
	/// nothing.
	/// </summary>
	void removeOrbiter(GameObject orbiter)
	{
		orbiter.GetComponent<DOTweenPath>().GetTween().Pause();
		orbit1.Remove(orbiter);
		orbit2.Remove(orbiter);
		orbiter.SetActive(false);
		Destroy(orbiter);
	}

	void Update()
	{
		if (gameDone) return;

		if (Time.time >= lastAddedTime + ORBITER_ADD_INTERVAL)
		{
			if (orbit1.Count + orbit2.Count < MAX_TOTAL)
			{
				lastAddedTime = Time.time;
				addOrbiter(true);
			}
		}

		if (Input.GetMouseButtonDown(0))
		{
			if (!cannon.IsSleeping)
			{
				Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				Rigidbody2D rigibody = Instantiate(projectilePrefab, cannon.transform.position, cannon.transform.rotation).GetComponent<Rigidbody2D>();
				// v points from the mouse to the cannon, so it is negated. Example: cannon at
				// (0,0) and mouse at (3,4) give (-0.6,-0.8) and a force of (300,400) toward the
				// mouse.
				Vector2 v = new Vector2(cannon.transform.position.x, cannon.transform.position.y) - new Vector2(mousePosition.x, mousePosition.y);
				v.Normalize();
				rigibody.AddForce(v * -1 * 500);
				rigibody.gameObject.GetComponent<OrbitalProjectile>().value = currentNumber;

				sManager.Play(shootFXClip);

				// Sleeping the cannon for 0.5 s limits the fire rate, because clicks are skipped
				// while it reports IsSleeping.
				cannon.Sleep(0.5f);
			}
		}

		List<GameObject> orbiters = new List<GameObject>();
		orbiters.AddRange(orbit1.ToArray());
		orbiters.AddRange(orbit2.ToArray());
		bool exists = false;
		foreach (GameObject orbit in orbiters)
		{
			int val = int.Parse(orbit.gameObject.name.Split('_')[orbit.gameObject.name.Split('_').Length - 1]);
			if (val == currentNumber) exists = true;
		}
		// When no orbiter carries the current number, one of that prefab is forced every frame
		// until the cap and placement allow it.
		if (!exists)
		{

			addOrbiter(true, currentNumber);
		}
	}
}

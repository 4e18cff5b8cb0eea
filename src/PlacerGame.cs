/*
 * Runs a grid placement quiz. A voice prompt names an object and either a direction from the last
 * placed object or a coloured area, and the player answers by clicking that object and a free grid
 * cell in either order. Start registers sounds, hooks up the mouse handlers and asks the first
 * question through PutQDirection, and playSound builds a playlist whose completion turns clicks
 * back on. doCheck judges each object-and-cell pair; a right answer tweens the object into the
 * cell and spawns a star, and the star's completion event leads to the next question. Five
 * directional questions are followed by one area question, wrong answers cost a life, and the game
 * ends when lives run out or the area question is answered.
 */
using UnityEngine;
using DG.Tweening;
using EduUtils;
using System.Collections.Generic;
using System;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using UnityEngine.SceneManagement;

public class PlacerGame : MainGameScript {
	public GameObject starPrefab;

	/// <summary>
	/// Objects the player can place; their count sets the range of objectRandom, and each one gets
	/// a click handler in Start.
	/// </summary>
	public PlaceableObject[] activeObjects;

	public GridRep grid;

	//last selected object we have accepted
	public PlaceableObject lastObject;

	/*
	 * cell components with different colours representing the state of the cell
	 * normal meaning neither empty or selected, while selected meaning its selected
	 */
	public Sprite normalCellSprite;
	public Sprite selectedCellSprite;

	/// <summary>
	/// Gives the tween duration from the distance an object must travel into its cell.
	/// </summary>
	public TimeCalculator timeCalc;

	//What we are currently asking for
	[ReadOnly]
	public PlaceableObject askedObject;
	/// <summary>
	/// Raised by every PutQDirection call, including the first one from Start; doneGoodParticle
	/// switches to the area question once it reaches 5.
	/// </summary>
	[ReadOnly]
	public int askedDirectionalCount;
	//list of the possible questions
	public AudioClip[] askedSound = new AudioClip[64];

	/// <summary>
	/// Picks the asked object; its result minus one indexes activeObjects.
	/// </summary>
	private Randomizer objectRandom;

	private SoundPlaylist playlist;

	//QuestionType asked
	private QuestionType askedQuestion;
	//Selected object
	private PlaceableObject selectedObject;
	//cell to put the selected object
	private SpriteRenderer selectedCell;
	//direction of asked question (if it is directional question)
	private Direction askedDirection;
	//am i allowed to click
	private bool canClick;
	//indicate we have asked the area question
	private bool askedAreaQuestion;
	//area we have asked
	private Area askedArea;

	//randomizer for the direction question
	private Randomizer directionRandom = new Randomizer (1, 4, true);

	//last tweened object on the grid
	private PlaceableObject lastTweened;

	private SoundManager sManager;
	//SoundClips for the clips used in this script
	private SoundClip goodFXClip;
	private SoundClip badFXClip;
	private SoundClip bgClip;
	private SoundClip clickFXClip;
	/// <summary>
	/// Filled in Start with one VOICE-layer clip for each askedSound entry; prompts are later
	/// fetched by name, not through this array.
	/// </summary>
	private SoundClip[] questionSound = new SoundClip[64];
	//The currently playing sound layer
	private AudibleSound curSound;

	public AudioClip bg;
	public AudioClip goodFX;
	public AudioClip badFX;
	public AudioClip clickFX;
	//replay button
	public GameObject replayBtn;
	public LifeHUD lifeHUD;

	/// <summary>
	/// doCheck and PutQArea map YELLOW_INTERIOR and GREEN_EXTERIOR to columns 0 and 1, and the
	/// other two areas to column 3 onward; column 2 belongs to neither.
	/// </summary>
	public enum Area {YELLOW_INTERIOR, YELLOW_EXTERIOR, GREEN_INTERIOR, GREEN_EXTERIOR};
	/// <summary>
	/// NULL only seeds the loop in PutQDirection and falls to the default branches elsewhere.
	/// </summary>
	private enum Direction {ABOVE, BELOW, TO_LEFT, TO_RIGHT, NULL};

	//question types that are used in the game
	private enum QuestionType {DirectionQuestion, AreaQuestion};

	/// <summary>
	/// canClick stays false here; it first becomes true when the opening question's playlist
	/// finishes and calls klikk.
	/// </summary>
	void Start() {
		SoundManager.reset ();
		this.sManager = SoundManager.getInstance ();
		this.bgClip = sManager.addSound (this.bg, "BACKGROUND");
		this.goodFXClip = sManager.addSound (this.goodFX, "SFX");
		this.badFXClip = sManager.addSound (this.badFX, "SFX");
		this.clickFXClip = sManager.addSound (this.clickFX, "SFX");
		sManager.getLayerByName ("BACKGROUND").Volume = 0.126f;
		sManager.Play (this.bgClip).loop = true;
		for (int a = 0; a < askedSound.Length; a++) {
			this.questionSound [a] = sManager.addSound (askedSound [a], "VOICE");
		}

		this.objectRandom = new Randomizer (1, activeObjects.Length, true);

		foreach(PlaceableObject obj in this.activeObjects) {
			obj.gameObject.AddComponent<MouseEventSystem> ().MouseEvent += this.itemClick;
		}

		for(int row = 0; row < grid.rows; row++) {
			for(int col = 0; col < grid.cols; col++) {
				grid [row] [col].AddComponent<MouseEventSystem> ().MouseEvent += this.cellClick;
			}
		}
		replayBtn.gameObject.AddComponent<MouseEventSystem> ().MouseEvent += this.replaySound;
		// Highlights the reference object that the first directional question is measured from.
		lastObject.Select ();
		
		PutQDirection ();
	}

	/// <summary>
	/// Restarts the current prompt from its first clip; it is ignored while clicks are disabled.
	/// </summary>
	private void replaySound(GameObject target, MouseEventType type) {
		if (!canClick)
			return;
		if (type == MouseEventType.CLICK) {
			if(playlist.isPlaying)
				playlist.StopCurrent ();
			playlist.Play ();
		}
	}

	private void cellClick(GameObject target, MouseEventType type) {
		if (type == MouseEventType.CLICK && this.canClick) {
			this.sManager.Play (this.clickFXClip);
			// A cell with a child already holds a placed object, so it cannot be chosen, though
			// the click sound still plays.
			if (target.transform.childCount > 0) {
				//full
				return;
			}
			if (this.selectedCell != null) {
				this.selectedCell.sprite = this.normalCellSprite;
			}
			this.selectedCell = target.GetComponent<SpriteRenderer> ();
			this.selectedCell.sprite = this.selectedCellSprite;
			// Judges only once an object has also been chosen; otherwise doCheck returns and the
			// cell stays highlighted.
			doCheck ();
		}
	}

	private void itemClick(GameObject target, MouseEventType type) {
		if (type == MouseEventType.CLICK && this.canClick) {
			this.sManager.Play (this.clickFXClip);
			// Placed objects are parented to a grid cell, so only objects with no parent can be
			// picked.
			if (target.transform.parent != null) {
				//selected an object already on the grid
				return;
			}
			if (this.selectedObject != null) {
				this.selectedObject.UnSelect ();
			}
			this.selectedObject = target.GetComponent<PlaceableObject>();
			this.selectedObject.Select ();
			doCheck ();
		}
	}

	/// <summary>
	/// Called after either kind of click; it needs both a selected object and a selected cell, and
	/// past that guard it clears both on every path.
	/// </summary>
	private void doCheck() {
		if (this.selectedCell == null || this.selectedObject == null)
			return;
		bool good = false;
		// Cell names are split on underscores and the second and third parts are read as row and
		// column, so a name like Cell_2_4 gives x 2 and y 4.
		GridPoint pos = new GridPoint (
			int.Parse(this.selectedCell.gameObject.name.Split('_')[1]),
			int.Parse(this.selectedCell.gameObject.name.Split('_')[2])
		);
		// Choosing any object other than the asked one is wrong, whatever the cell.
		if (this.askedObject == this.selectedObject ) {
			if (this.askedQuestion == QuestionType.DirectionQuestion) {
				switch (this.askedDirection) {
				case Direction.ABOVE:
					// Rows grow downward, so ABOVE needs a smaller row in lastObject's column; a
					// reference at (3,1) accepts (0,1) to (2,1).
					if (pos.x < this.lastObject.currentPosition.x && pos.y == this.lastObject.currentPosition.y)
						good = true;
					break;
				case Direction.BELOW:
					if (pos.x > this.lastObject.currentPosition.x && pos.y == this.lastObject.currentPosition.y)
						good = true;
					break;
				// Sideways answers compare only columns, so a cell in any row left of the
				// reference column counts.
				case Direction.TO_LEFT:
					if (pos.y < this.lastObject.currentPosition.y)
						good = true;					
					break;
				case Direction.TO_RIGHT:
					if (pos.y > this.lastObject.currentPosition.y)
						good = true;
					break;
				default:
					break;
				}
			} else {
				//is it area
				if (this.askedArea == Area.GREEN_EXTERIOR || this.askedArea == Area.YELLOW_INTERIOR) {
					//we should be in first two columns
					if (pos.y < 2)
						good = true;
				} else {
					//we should be in last two columns
					if (pos.y >= 3)
						good = true;
				}
			}
		}
		Debug.Log("good: "+good);
		if (good) {
			if(playlist.isPlaying)
				playlist.StopCurrent();
			this.sManager.Play (goodFXClip);
			// The stored position is what the next directional question measures from once this
			// object becomes lastObject.
			this.selectedObject.currentPosition = pos;
			this.selectedObject.UnSelect ();
			// Parenting to the cell marks it as occupied for hasItem and cellClick and makes the
			// object unselectable in itemClick.
			this.selectedObject.transform.parent = this.selectedCell.gameObject.transform;
			/*
			 * there must be a better way to move 
			 * the posective and negative values in local position
			 * which was not found in the DOTWeener documentation,
			 * so we used the parsed created vector 
			 */
			this.selectedObject.transform.DOBlendableLocalMoveBy(Vector3.zero-this.selectedObject.transform.localPosition,this.timeCalc.calcTime(Vector3.zero, (this.selectedObject.transform.localPosition)))
				.SetEase(Ease.Linear).OnComplete(PutQ);
			// The tween moves the object by minus its local offset, ending at the cell's origin,
			// and PutQ reads lastTweened to place the star when it ends.
			this.lastTweened = this.selectedObject;
			// Clicks stay off through the tween, the star and the next prompt, until klikk turns
			// them back on.
			canClick = false;
			this.lastObject.UnSelect ();
			this.lastObject = this.selectedObject;
		} else {
			//end of game: life
			if (this.lifeHUD.decreaseLifes ()==0) {
				// A return of 0 from decreaseLifes means no lives remain; die gets 0 here and 1
				// after the final right answer.
				Debug.Log ("end game bad!");
				this.die (0);
			} else {
				Debug.Log ("bad click");
				this.sManager.Play (badFXClip);
			}
		}
		// Runs for right and wrong answers alike, clearing the highlight on both the object and
		// the cell.
		this.selectedObject.UnSelect ();
		this.selectedCell.sprite = this.normalCellSprite;
		this.selectedObject = null;
		this.selectedCell = null;		
	}

	void PutQ()
	{
		// The star's ParticleSystemDone event, not the tween, moves the game on to the next
		// question.
		Instantiate (starPrefab, this.lastTweened.transform.position, new Quaternion ()).GetComponent<ParticleSystemCleaner> ().ParticleSystemDone += this.doneGoodParticle;
	}

	void doneGoodParticle(ParticleSystemEvent target) {
		// The count is raised once per directional question, so questions one to five are
		// directional, the answer to the fifth leads to the single area question, and the answer
		// to that ends the game.
		if (this.askedDirectionalCount < 5) {
			this.lastObject.Select ();
			PutQDirection ();
		} else {
			if (!this.askedAreaQuestion) {
				this.canClick = false;
				PutQArea ();
			}
			else {
				this.canClick = false;
				// Stops any running tweens before leaving the game.
				DOTween.KillAll ();
				Debug.Log("End game good");
				this.die(1);
			}
		}
	}

	void PutQArea() {
		//ask about a random item
		this.askedObject = this.activeObjects[objectRandom.getRandom()-1];
		//type
		this.askedQuestion = QuestionType.AreaQuestion;
		this.askedAreaQuestion = true;
		//select a random area to ask
		bool rand = false;
		while(!rand) {
			// Draws an Area with the direction randomizer; its result minus one indexes the four
			// Area values, so 1 gives YELLOW_INTERIOR, and the loop repeats until that area's
			// columns hold a free cell.
			this.askedArea = (Area)Area.GetValues(typeof(Area)).GetValue(directionRandom.getRandom()-1);
			if (this.askedArea == Area.GREEN_INTERIOR || this.askedArea == Area.YELLOW_EXTERIOR) {
				for (int row = 0; row < this.grid.rows; row++) {
					for(int col = 3; col < this.grid.cols; col++) {
						if (!hasItem(new GridPoint(row, col)))
							rand = true;
					}
				}
			} else {
				for (int row = 0; row < this.grid.rows; row++) {
					for (int col = 0; col < 2; col++) {
						if (!hasItem(new GridPoint(row, col)))
							rand = true;
					}
				}
			}
		}

		Debug.Log("Should say: "+askedObject.objectName+" in "+askedArea.ToString());		
		playSound(this.askedArea);
	}

	private void playSound(Area area) {
		List<SoundClip> clips = new List<SoundClip> ();
		// Clips are fetched by name, so the VOICE layer needs clips named after each objectName
		// and each Area name.
		clips.Add (SoundManager.getInstance ().getLayerByName ("VOICE").getSoundByName (this.askedObject.objectName));
		clips.Add (SoundManager.getInstance ().getLayerByName ("VOICE").getSoundByName (area.ToString ()));
		this.playlist = SoundManager.getInstance ().createPlaylist (clips);
		this.playlist.Play ();
		// The handler is attached after Play starts; when both clips finish, klikk enables
		// clicking.
		playlist.PlaylistComplete += this.klikk;
	}

	void PutQDirection()
	{
		//ask about a random item
		this.askedObject = this.activeObjects[objectRandom.getRandom()-1];

		// Counted before the question is asked, so the call from Start makes it 1.
		this.askedDirectionalCount++;

		//type
		this.askedQuestion = QuestionType.DirectionQuestion;
		//select a random direction to ask
		Direction random = Direction.NULL;
		bool rand = false;
		while(!rand) {
			rand = true;
			// Redraws until directionHasFree finds an empty cell on that side of lastObject.
			random = (Direction)Direction.GetValues (typeof(Direction)).GetValue(directionRandom.getRandom()-1);
			if (!directionHasFree (this.lastObject.currentPosition, random))
				rand = false;
		}
		//save it for checking
		this.askedDirection = random;

		Debug.Log("Should say: "+askedObject.objectName+" in "+random.ToString()+" la "+lastObject.objectName);		
		playSound(random);
	}

	private void playSound(Direction direction) {
		List<SoundClip> clips = new List<SoundClip> ();
		clips.Add (SoundManager.getInstance ().getLayerByName ("VOICE").getSoundByName (this.askedObject.objectName));
		// The direction clip name joins the direction and the reference object's name with an
		// underscore, as in ABOVE_ followed by objectName.
		clips.Add (SoundManager.getInstance ().getLayerByName ("VOICE").getSoundByName (direction.ToString () + "_" + this.lastObject.objectName));
		this.playlist = SoundManager.getInstance ().createPlaylist (clips);
		this.playlist.Play ();
		playlist.PlaylistComplete += this.klikk;
	}

	void klikk(SoundPlaylist playlist) {
		this.canClick = true;
	}

	/// <summary>
	/// Returns true when the grid reports a neighbour on that side and at least one cell beyond the
	/// point is empty, searching lastObject's column for ABOVE and BELOW and its row for sideways;
	/// NULL returns false.
	/// </summary>
	private bool directionHasFree(GridPoint point, Direction direction) {
		switch (direction) {
		case Direction.ABOVE:
			if (this.grid.hasAbove (point)) {
				for (int i = point.x - 1; i >= 0; i--) {
					if (!hasItem (new GridPoint(i, point.y))) {
						return true;
					}
				}
			}
			break;
		case Direction.BELOW:
			if (this.grid.hasBelow (point)) {
				for (int i = point.x + 1; i < this.grid.rows; i++) {
					if (!hasItem (new GridPoint(i, point.y))) {
						return true;
					}
				}
			}
			break;
		case Direction.TO_LEFT:
			if (this.grid.hasToLeft (point)) {
				for (int i = point.y - 1; i >= 0; i--) {
					if (!hasItem (new GridPoint(point.x, i))) {
						return true;
					}
				}
			}
			break;
		case Direction.TO_RIGHT:
			if (this.grid.hasToRight (point)) {
				for (int i = point.y + 1; i < this.grid.cols; i++) {
					if (!hasItem (new GridPoint(point.x, i))) {
						return true;
					}
				}
			}
			break;
		default:
			break;
		}
		return false;
	}

	private bool hasItem(GridPoint point) {
		// A cell counts as occupied when it has any child transform, which is how placed objects
		// are held.
		return this.grid [point.x] [point.y].transform.childCount > 0;
	}

	void Update() {
	}
}

/*
 * Runs a match-three board. A click selects a candy, and a click on a grid neighbor swaps the two
 * only when the swap forms a line of three. Each frame, Update moves spawned candies from the
 * invisible grid into the real one, lets settled candies drop into empty cells below, explodes
 * matched groups and refills empty columns. The board reads whether a cell is occupied from the
 * child count of its grid cell, so reparenting a candy is what moves it in the game logic. When
 * nothing spawns or falls and no candy has a valid move, the game ends through die.
 */
using UnityEngine;
using System.Collections.Generic;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Visual;
using EduUtils.Events;
using EduUtils.Sound;
using DG.Tweening;

public class Crush : MainGameScript
{
	#region objects

		SoundManager sManager;
    	SoundClip goodFXClip;
    	SoundClip badFXClip;
    	SoundClip bgClip;

		/// <summary>
		/// Cells are indexed [row][column], and row 0 is the top, since the code treats row x+1 as
		/// the row below row x.
		/// </summary>
		public GridRep grid;
		/// <summary>
		/// Holds freshly spawned candies before they fall; Update recognizes them by finding this
		/// grid three parents above the candy.
		/// </summary>
		public GridRep invisibleGrid;

		public Sprite normalCell;
		public Sprite highlightCell;

		/// <summary>
		/// Every live candy. Spawning adds to it, and removeMe or a bottomed-out candy takes it
		/// out; Update walks it each frame.
		/// </summary>
		private List<CrushCandyElement> candyElements = new List<CrushCandyElement>();

		/// <summary>
		/// Gives the tween duration for each fall from its start and end local positions.
		/// </summary>
		public TimeCalculator timeCalc = new TimeCalculator(6.02f, 1f);

   		/// <summary>
   		/// When false, clicks, Update and refilling do nothing; endGame clears it.
   		/// </summary>
   		public bool game_enabled=true;

    	/// <summary>
    	/// Setting it calls UnSelected on the previous candy and Selected on the new one; assigning
    	/// the current value does nothing.
    	/// </summary>
    	public CrushCandyElement selectedCandy
    	{
       		get {return _selectedCandy;}
       		set
       		{
            	if (value==_selectedCandy) return;
            		if (_selectedCandy!=null)
            		{
               			_selectedCandy.UnSelected();
            		}
            		_selectedCandy=value;
            		if (value!=null)
            		{
              			_selectedCandy.Selected();
            		}
       		}
    	}

    	/// <summary>
    	/// Writing this field directly skips the Selected and UnSelected calls that the property
    	/// makes.
    	/// </summary>
    	public CrushCandyElement _selectedCandy;

    	public ICandyGenerator generator;

    	public static Crush instance;

    	//sounds
    	public AudioClip bg, goodFX, badFX;
    	
    	/// <summary>
    	/// True when some candy was falling during the last Update.
    	/// </summary>
    	public bool hasAnim = false;

   		/// <summary>
   		/// SoundManager.reset comes first, so the three clips are added to a fresh manager. Each
   		/// cell gets its own MouseEventSystem that feeds cellClick, and fillEmptySpaces then spawns
   		/// the first candies, which the next Update drops into place.
   		/// </summary>
   		public void Start ()
   		{
			SoundManager.reset();
			sManager = SoundManager.getInstance();
        	bgClip = sManager.addSound(bg,"BACKGROUND");
        	goodFXClip = sManager.addSound(goodFX,"SFX");
        	badFXClip = sManager.addSound(badFX,"SFX");
        	sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
        	sManager.Play(bgClip).loop = true;
       
    		instance=this;
    
    		for (int i=grid.rows-1;i>=0;i--)
    		{
				for (int j=grid.cols-1;j>=0;j--)
				{
					grid[i][j].AddComponent<MouseEventSystem>().MouseEvent += cellClick;
				}
			}
			
			fillEmptySpaces();
		}

		/// <summary>
		/// A first click selects a movable candy, clicking it again clears the selection, and a
		/// click on a grid neighbor tries a swap. Empty cells and falling or blocking candies
		/// ignore clicks.
		/// </summary>
		private void cellClick(GameObject target, MouseEventType type)
		{
			if (type==MouseEventType.CLICK && game_enabled)
			{
				CrushCandyElement clicked=target.GetComponentInChildren<CrushCandyElement>();
				if (clicked!=null && !clicked.isFalling && !clicked.isBlocking)
				{
					if (selectedCandy==null)
					{
						if (clicked.movable)
						{
							selectCell(target);
							selectedCandy=clicked;
						}
					}
					else
					{
						if (selectedCandy==clicked)
						{

							selectedCandy=null;
							selectCell(null);
						}
						else
						{
							// Each test pretends one candy sits in the other's cell. Lines are
							// read around the clicked cell with the selected candy added, then
							// around the selected cell with the clicked candy added. Example: if
							// the two cells above the clicked cell hold type 2 and the selected
							// candy is type 2, the UP list holds three of type 2 and hasMatch is
							// true.
							if (grid.isNeighbor(clicked.position, selectedCandy.position))
							{
								bool hasMatch = false;
								foreach (CheckDirection direction in System.Enum.GetValues(typeof(CheckDirection)))
								{
									List<CrushCandyElement> elements=getElements(clicked.position, direction);
		
									// The lists read around the clicked cell can already hold the
									// selected candy, since it is a neighbor, so it is added only
									// once.
									if (!elements.Contains(selectedCandy))
									{
										elements.Add(selectedCandy);
									}
		
									if (isMatch(elements))
									{
										hasMatch = true;
									}
								}

								bool hasMatch0 = false;
								foreach (CheckDirection direction in System.Enum.GetValues(typeof(CheckDirection)))
								{
									List<CrushCandyElement> elements=getElements(selectedCandy.position, direction);
									if (!elements.Contains(clicked))
									{
										elements.Add(clicked);
									}
									if (isMatch(elements))
									{
										hasMatch0 = true;
									}
								}
								
								if (hasMatch || hasMatch0)
								{
									Transform oldParent;

									// Swapping parents swaps cell occupancy at once. The new
									// targets let the settle pass in Update set each position and
									// tween each candy into its new cell.
									selectedCandy.UnSelected();
									oldParent=selectedCandy.transform.parent;
									selectedCandy.transform.parent=clicked.transform.parent;
									clicked.transform.parent=oldParent;

									selectedCandy.target = clicked.position;

									clicked.target = selectedCandy.position;
									
									// willMoveToMatch keeps the candy that completes a line out of
									// every isMatch test until doneFall clears it after the move.
									if (hasMatch && !hasMatch0)
									{
										selectedCandy.willMoveToMatch = true;
									}
									if (hasMatch0 && !hasMatch)
									{
										clicked.willMoveToMatch = true;
									}
									
									if (hasMatch && hasMatch0)
									{
										selectedCandy.willMoveToMatch = true;
										clicked.willMoveToMatch = true;
									}
		
									selectedCandy=null;
									selectCell(null);
									
									//sounds
									sManager.Play(goodFXClip);
								}
								else
								{
									// A neighbor swap that forms no line is refused and only
									// clears the selection.
									selectedCandy=null;
									selectCell(null);
									
									//sounds
									Debug.Log("Bad click!");
									sManager.Play(badFXClip);
								}
							}
							else
							{
								// A click on a candy that is not adjacent drops the selection
								// without selecting the new candy.
								selectedCandy=null;
								selectCell(null);
							}
						}
					}
				}
			}
		}

		void selectCell(GameObject cell)
		{
		}
	#endregion

	/// <summary>
	/// True only when every cell above target in its column is empty, so new candies spawn only
	/// under an open column. Example: for (3,2) it checks (0,2), (1,2) and (2,2).
	/// </summary>
	bool canGoDown(GridPoint target)
	{
		for (int i = 0; i <target.x; i++)
		{
			if (hasCandy (new GridPoint(i,target.y)))
			{
				return false;
			}
		}

		return true;
	}

	#region verts
		/// <summary>
		/// Walks from the bottom row up and spawns into the invisible grid for each empty real cell
		/// whose column above is empty. hasCandy reads the real grid, so a column emptied down to
		/// row 3 gets candies for rows 3, 2, 1 and 0 in one pass, each targeting its own cell.
		/// </summary>
		void fillEmptySpaces()
		{
			if (!game_enabled) return;

			for (int i=grid.rows-1;i>=0;i--)
			{
				for (int j=grid.cols-1;j>=0;j--)
				{
					if (!hasCandy(new GridPoint(i,j)) 
					    &&  canGoDown(new GridPoint(i,j))
					    )
					{
						CrushCandyElement candy=GameObject.Instantiate(generator.getElement());
						candy.target=new GridPoint(i,j);
						// DOPause pauses the DOTween tweens that use this candy as their target.
						candy.DOPause();
						candy.position=new GridPoint(i,j);

						candy.transform.parent=invisibleGrid[i][j].transform;
						candy.transform.localPosition=Vector3.zero;

						candyElements.Add(candy);
						candy.name = "candy" + candyElements.Count.ToString();
					}
				}
			}
		}

    	/// <summary>
    	/// Runs in three passes each frame. It drops spawned candies into the grid while looking
    	/// for a valid move, explodes the last matched group found, then settles candies downward;
    	/// a refill or endGame follows, depending on what is still moving.
    	/// </summary>
    	void Update()
		{
			if (!game_enabled) return;
			
		    bool hasAnimItems=false;
		    bool hasFallingItems=false;
		    List<CrushCandyElement> explodeItems=null;
			
		    foreach (CrushCandyElement element in candyElements)
		    {
		        // Setting parent keeps the world position, so the local offset left after
		        // reparenting is the distance the tween slides the candy down to zero.
		        if (element.transform.parent.parent.parent == invisibleGrid.transform)
		        {
		            hasAnimItems=true;
		            element.isFalling=true;
		            element.transform.parent=grid[element.target.x][element.target.y].transform;
		            element.position=element.target;
		            
		            CrushCandyElement temp=element;
		            
		            element.transform.
		            DOBlendableLocalMoveBy(Vector3.zero-element.transform.localPosition,
		                                   timeCalc.calcTime(element.transform.localPosition, Vector3.zero)).SetEase(Ease.Linear).OnComplete(
		                delegate() 
		            		{
		                        doneFall(temp);
		            }
		            );
		        }
		        else
		        {
		            // hasAnimItems also turns true once any settled candy has a valid move; after
		            // that the check is skipped for the rest of the list.
		            if (!hasAnimItems)
		            {
		                if (checkHasValidMoves(element))
		                {
		                    hasAnimItems=true;
		                }
		            }
		        }
		        
		        // Only the last group of three or more found in this pass is kept for exploding.
		        List<CrushCandyElement> tempElements=getMach(element, null);
		        if (tempElements.Count>=3)
		        {
		            explodeItems=tempElements;
		        }
		    }
		    
		    //if all stopped, check if has match..
		    if (explodeItems!=null)
		    {	
		        foreach (CrushCandyElement element in explodeItems)
		        {
		            // Explode starts the animation, and the candy's ExplosionEvent later reports
		            // completion to removeMe, which deletes the candy.
		            element.Explode();
		            
		            (element as BrarilinCrushElement).explosionEvent.AnimDone+=removeMe;
		        }
		    }
		    
		    List<CrushCandyElement> removeItems=new List<CrushCandyElement>();
		    
		    foreach (CrushCandyElement element in candyElements)
		    {
		        // Gravity moves only settled, non-blocking candies. The walk pushes target down
		        // one row while the cell below is empty and stops at another candy or the bottom
		        // row. Example: a candy at (1,0) over empty (2,0) and (3,0), with a candy at
		        // (4,0), gets target (3,0).
		        if (!element.isFalling && !element.isBlocking)
		        {	
					if (grid.hasBelow(element.position))
					{
						bool stop = false;
						
						while (!stop)
						{
							if (grid.hasBelow(element.target))
							{
								GridPoint neighbor = new GridPoint(element.target.x+1,element.target.y);
								
								if (hasCandy(neighbor))
								{
									stop = true;
								}
								else
								{
									element.target = neighbor;
								}
							}
							else
							{
								stop = true;
							}
						}
					}
					else if (element.BottomedOut())
					{
						removeItems.Add(element);
					}
					
		            // Covers gravity moves and also swapped candies, whose target was set in
		            // cellClick. Position and parent change now, and the tween follows.
		            if (element.position!=element.target)
		            {	
		                element.position=element.target;
		                element.transform.parent=grid[element.position.x][element.position.y].transform;
		                element.isFalling=true;
		                
		                CrushCandyElement temp=element;
		                
		                element.transform.
		                DOBlendableLocalMoveBy(Vector3.zero-element.transform.localPosition, 
		                                               timeCalc.calcTime(element.transform.localPosition, Vector3.zero)).SetEase(Ease.Linear).OnComplete(
		                    delegate() {
		                        			doneFall(temp);
		                                  }
		                );
		            }
		        }
		        if (element.isFalling)
		        {
		            hasFallingItems=true;
		        }
		    }
		    
		    foreach (CrushCandyElement element in removeItems)
		    {
		        candyElements.Remove(element);
		    }
		    
		    // Refilling waits until nothing is falling, so the spawn checks see a settled board.
		    if (!hasFallingItems)
		    {
		        hasAnim=false;
		        fillEmptySpaces();
		    }
		    else
		    {
		        hasAnim=true;
		    }
		    
		    //check if the game is over
		    if (!hasAnimItems && !hasFallingItems && !hasAnim)
		    {
		        // Reached only when nothing spawned or fell and no settled candy checked had a
		        // valid move; hasAnim equals hasFallingItems at this point.
		        Debug.Log("No moves!------------------------------------------------------------");
		        endGame();
		    }
		}
    
    	/// <summary>
    	/// target is the ExplosionEvent's object, a child of the candy. Detaching before Destroy
    	/// empties the cell at once, because Destroy only takes effect at the end of the frame and
    	/// hasCandy counts children.
    	/// </summary>
    	void removeMe(GameObject target)
    	{
		    GameObject me=target.transform.parent.gameObject;
		    candyElements.Remove(me.GetComponent<CrushCandyElement>());
		    me.transform.parent=null;
		    Destroy(me);
    	}

    	/// <summary>
    	/// Any child of the cell counts as a candy; position must lie inside the grid.
    	/// </summary>
    	bool hasCandy(GridPoint position)
    	{
    	    return (grid[position.x][position.y].transform.childCount>0);
   		}
    
    	/// <summary>
    	/// Checks if a candy has possible mach-3 configurations
    	/// </summary>
    	/// <returns><c>true</c>, if has valid moves is checked, <c>false</c> otherwise.</returns>
    	/// <param name="candy">Candy.</param>
    	private bool checkHasValidMoves(CrushCandyElement candy)
    	{	
      		// Tries moving candy into each neighbor cell. A direction list around that cell plus
      		// the candy itself forming a match means a swap there would score.
      		foreach (GridPoint neighbor in grid.getNeighbors(candy.position, false))
      		{
				foreach (CheckDirection direction in System.Enum.GetValues(typeof(CheckDirection)))
				{
		  
		  			List<CrushCandyElement> elements=getElements(neighbor, direction);
		     
		    		if (!elements.Contains(candy))
			 		{
		      			elements.Add(candy);
		    		}
		    
		    		if (isMatch(elements))
		   			{		
		      			return true;
		    		}
		    	}
      		}
      
      		return false;
    	}
    
    	/// <summary>
    	/// Returns up to two candies next to position. UP, DOWN, LEFT and RIGHT look two cells one
    	/// way, and UP_DOWN and LEFT_RIGHT look one cell each way, so the candy the caller adds
    	/// sits at the end or the middle of the line. The walk stops at the grid edge but not at an
    	/// empty cell, which is left out while the cell beyond it is still read.
    	/// </summary>
    	private List<CrushCandyElement> getElements(GridPoint position, CheckDirection direction)
    	{
      		List<CrushCandyElement> result=new List<CrushCandyElement>();
      
      		GridPoint currentPosition=position;
      
      		if (direction==CheckDirection.UP)
      		{
				for (int i=1;i<=2;i++)
				{
		  			GridPoint next = new GridPoint(position.x-i,position.y);
		  			
		  			// The edge test uses the last cell reached, so next is read only while it lies
		  			// inside the grid.
		  			if (grid.hasAbove(currentPosition))
		  			{
		    			if (hasCandy(next))
		    			{
		      				result.Add(grid[next.x][next.y].GetComponentInChildren<CrushCandyElement>());
		   				}
		    
		    			currentPosition=next;
		  			}
				}
			}
      
      		if (direction==CheckDirection.DOWN)
      		{
				for (int i=1;i<=2;i++)
				{
		  			GridPoint next = new GridPoint(position.x+i,position.y);
		  			
		  			if (grid.hasBelow(currentPosition))
		  			{
		    			if (hasCandy(next))
		    			{
		      				result.Add(grid[next.x][next.y].GetComponentInChildren<CrushCandyElement>());
		    			}
		    			
		    			currentPosition = next;
		  			}
				}
      		}
      
      		if (direction==CheckDirection.LEFT)
      		{
				for (int i=1;i<=2;i++)
				{
		  			GridPoint next = new GridPoint(position.x,position.y-i);
		  			
		  			if (grid.hasToLeft (currentPosition))
		  			{
		    			if (hasCandy(next))
		        			result.Add(grid[next.x][next.y].GetComponentInChildren<CrushCandyElement>());
		     
		    			currentPosition=next;
		  			}
				}
      		}
      
      		if (direction==CheckDirection.RIGHT)
      		{
				for (int i=1;i<=2;i++)
				{
		  			GridPoint next = new GridPoint(position.x,position.y+i);
		  			
		  			if (grid.hasToRight(currentPosition))
		  			{
		    			if (hasCandy(next))
		    			{
		      				result.Add(grid[next.x][next.y].GetComponentInChildren<CrushCandyElement>());
		    			}
		    			
		    			currentPosition=next;
		  			}
				}
      		}
      
      
      		if (direction==CheckDirection.UP_DOWN)
      		{
				if (grid.hasAbove (position))
				{
		  			GridPoint next=new GridPoint(position.x-1,position.y);
		  			
		  			if (hasCandy(next))
		    			result.Add(grid[next.x][next.y].GetComponentInChildren<CrushCandyElement>());	
				}
				
				if (grid.hasBelow (position))
				{
		  			GridPoint next=new GridPoint(position.x+1,position.y);
		  			
		  			if (hasCandy(next))
		    			result.Add(grid[next.x][next.y].GetComponentInChildren<CrushCandyElement>());	  
				}
      		}
      
      		if (direction==CheckDirection.LEFT_RIGHT)
      		{	
				if (grid.hasToLeft(position))
				{
		  			GridPoint next=new GridPoint(position.x,position.y-1);
		
		  			if (hasCandy(next))
		    			result.Add(grid[next.x][next.y].GetComponentInChildren<CrushCandyElement>());
				}

				if (grid.hasToRight(position))
				{
		  			GridPoint next=new GridPoint(position.x,position.y+1);
		  			if (hasCandy(next))
		    			result.Add(grid[next.x][next.y].GetComponentInChildren<CrushCandyElement>());
				}	  
      		}
      
      		return result;
    	}
    	
    	/// <summary>
    	/// Needs at least three candies, all of the first one's type, all matchable, and none
    	/// blocking, falling or about to move into a match. Example: types 2, 2, 5 fail on the
    	/// third.
    	/// </summary>
    	private bool isMatch(List<CrushCandyElement> elements)
    	{
      		if (elements.Count<3)
				return false;
				
		    foreach (CrushCandyElement candy in elements)
		    {
			  	if (candy.type!=elements[0].type 
					|| !candy.matchable
					||candy.isBlocking
					||candy.isFalling
					||candy.willMoveToMatch
					)
			 	{
			    	return false;
			  	}
			}
    		return true;
    	}
    
    	private enum CheckDirection {UP, DOWN, UP_DOWN, LEFT, RIGHT, LEFT_RIGHT}
    
    	/// <summary>
    	/// Collects every candy in a match line through element, then recurses from each new
    	/// non-falling candy, so crossing lines such as an L or a T join into one group. elements
    	/// is the shared accumulator, and the Contains check stops the recursion from revisiting
    	/// candies.
    	/// </summary>
    	private List<CrushCandyElement> getMach(CrushCandyElement element, List<CrushCandyElement> elements)
    	{
      		if (elements==null)
				elements=new List<CrushCandyElement>();
				
      		List<CrushCandyElement> test=new List<CrushCandyElement>();

		    foreach (CheckDirection direction in System.Enum.GetValues(typeof(CheckDirection)))
		    {	
		  		List<CrushCandyElement> testElements=getElements(element.position, direction);
		  		// element itself is added, so two same-type neighbors make a list of exactly
		  		// three.
		  		testElements.Add(element);
		  
		  		if (isMatch(testElements))
		  		{
		   			test.AddRange(testElements);
		  		}
			}
    
		    foreach (CrushCandyElement cand in test)
		    {
			  	if (!elements.Contains(cand))
			  	{
			  		if (!cand.isFalling)
			  		{
			  			elements.Add(cand);
			  			
			    		getMach(cand, elements);
			  		}
				}
		    }
    
      		return elements;
    	}
    
    	/// <summary>
    	/// Runs when a fall tween completes and makes the candy eligible again for gravity and
    	/// matching.
    	/// </summary>
    	private void doneFall(CrushCandyElement candy)
    	{
      		candy.willMoveToMatch=false;
      		candy.isFalling=false;
    	}
    
    
    	/// <summary>
    	/// Stops the game first, then calls die(1) if any candy still has a valid move and die(0)
    	/// otherwise.
    	/// </summary>
    	public void endGame()
    	{
      		bool hasMoves = false;
      
      		game_enabled = false;
      		
      		foreach(CrushCandyElement cand in candyElements)
      		{
      			if (checkHasValidMoves(cand))
      			{
      				hasMoves = true;
      				break;
      			}
      		}
      
      		if (hasMoves)
      		{
      			Debug.Log("end game good");
      			die(1);
      		}
      		else
      		{
      			Debug.Log("end game bad!");
      			die(0);
      		}
    	}
	#endregion
}

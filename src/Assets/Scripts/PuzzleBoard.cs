/*
 * Runs a match-three board in Unity. A static array indexed by layer and grid cell holds the
 * board's objects. It is filled at start from the children of holder transforms, whose local
 * positions are rounded to cells. Each frame, Update reads mouse raycasts to pick two neighbouring
 * jewels, swaps them in the map and through Jewel.Move, and on a later frame checks the swap by
 * counting runs of equal textures. It then either undoes the swap or removes the matched jewels
 * and the rocks beside them. Each removal arms a drop delay, then objects fall into holes and
 * cascades are checked again until no run remains. After that the board searches for any swap that
 * would still make a run, and shows a lose notification if there is none. Snapshots of the jewel
 * layer, taken before each swap, back the undo and reset methods.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PuzzleBoard : MonoBehaviour
{
	/// <summary>
	/// Layer indices into the first dimension of boardItemsMapPosition, which ResetData allocates
	/// with four layers, 0 to 3. Borders and gadgets have no layer of their own: AddExistingCells
	/// stores them in the jewels layer.
	/// </summary>
	public const int jewels = 0;

	public const int goldenCells = 1;

	public const int backgroundCells = 2;

	public const int blickCells = 3;

	/// <summary>
	/// Compared against GameObject names, not tags, in HowManyHolesAbove, where it marks
	/// placeholder objects made to fill blocked holes.
	/// </summary>
	public const string tagDummy = "dummy";

	public const string tagBackground = "background";

	public const string tagJewel = "jewel";

	public const string tagBorder = "border";

	public const string tagRock = "rock";

	public const string tagGadget = "gadget";

	public PuzzleController puzzleController;
	/// <summary>
	/// Grid width and height. They size every map array and snapshot, and FixBoardPosition uses
	/// them to centre the board.
	/// </summary>
	public int boardSizeX;
	public int boardSizeY;

	//levelHolders
	public Transform backgroundHolder;
	public Transform borderHolder;
	public Transform goldHolder;
	public Transform jewelsHolder;
	public Transform gadgetHolder;
	public Transform blicksHolder;


	public GameObject jewelItemPref;
	public GameObject blickPref;


	/// <summary>
	/// Set from HowManyMovesLeft. That method stops at the first move it finds, so this is zero or
	/// the run count of that one move, not the number of possible moves.
	/// </summary>
	private int movesLeft;
	/// <summary>
	/// Filled by HowManyMovesLeft with pairs: a jewel that takes part in a run after a trial swap,
	/// followed by its swap partner.
	/// </summary>
	private List<GameObject> hintJewels;
	private float hintTimer;
	public int hintDelay = 5;
	private Jewel hint;
	public bool isActive;
	public float startTime;
	public float levelTime;

	/// <summary>
	/// Holds at most one object, the last jewel or gadget under the cursor, so OnHover can unhover
	/// it when the cursor moves on.
	/// </summary>
	private List<GameObject> hoverList = new List<GameObject>();
	/// <summary>
	/// False from NeedToDrop until CheckForCascades finds no further run. While false, Update
	/// ignores new swap input.
	/// </summary>
	private bool canSwap;
	/// <summary>
	/// Set after a player swap. The next Update that runs with no moving jewels and no drop delay
	/// either keeps the swap (it made a run) or reverts it.
	/// </summary>
	private bool validateSwap;

	//taps
	private bool mouseLeftDown;
	private int mouseClickX;
	private int mouseClickY;

	/// <summary>
	/// Indexed [layer, x, y], with y = 0 the bottom row, as the falling logic shows. In the jewels
	/// layer a cell may hold a jewel, rock, gadget, border or placeholder, and null means an empty
	/// hole.
	/// </summary>
	public static GameObject[,,] boardItemsMapPosition;

	//game
	public Sprite[] jSprites;

	/// <summary>
	/// A is the cell pressed first and B the cell the mouse is on later; -1 marks an unset
	/// coordinate.
	/// </summary>
	private theSwap swapping;


	//Board state
	public static BState theBoardState;
	/// <summary>
	/// Static counter of jewels in motion. This class only resets it, but Update skips all logic
	/// and input while it is above zero.
	/// </summary>
	public static int CurrentlyMovingJewels;

	/// <summary>
	/// Adds up jewels and rocks removed over a whole chain of cascades. It is reset only when
	/// CheckForCascades finds no run, and it feeds longestChaine.
	/// </summary>
	public int totalRemovedJewels;
	private bool needToDropJewels;
	private bool needToCheckCascades;
	/// <summary>
	/// Number of runs scored in the current chain. ScoreMatch3 uses it, capped at 5, as the
	/// multiplier.
	/// </summary>
	private int totalTriplets;
	/// <summary>
	/// Seconds left before the pending drop runs. NeedToDrop adds to it, and Update counts it down.
	/// </summary>
	private float delayDrop;
	public bool CheckForGadgets;
	public List<Jewel> selectedJewels;
	public int gadget;
	private bool useGadget;
	private List<GameObject> tempBoardItemsList;
	private List<Texture> tempBoardItemsSpritesList;


	//score
	public int score;
	public int bestCombo;
	public int longestChaine;

	//moves
	private List<GameObject[ , ]> movesList = new List<GameObject[ , ]>();
	public int movesCount;

	/// <summary>
	/// Static so other code can read it. RememberMove, UndoMove and ResetBoard recount it from the
	/// map, and Update ends the level when it reaches zero.
	/// </summary>
	public static int jewelsLeft;

	/// <summary>
	/// Makes the first Blicking run wait one extra second before its first blink.
	/// </summary>
	private bool start = true;

	/// <summary>
	/// Together with oneColorTexture, counts how many times in a row a row run, removed while
	/// validateSwap is set, starts with the same texture.
	/// </summary>
	private int oneColorCounter;
	private Texture oneColorTexture;

	/// <summary>
	/// RESETING and GAMEOVER make Update return at once. SWAPPING is set while a first cell is
	/// chosen. PLAYING is the idle state that UndoMove and ResetBoard require.
	/// </summary>
	public enum BState
	{
		PLAYING,
		DROP_JEWELS,
		SWAPPING,
		GAMEOVER,
		RESETING
	}


	private void OnDestroy()
	{
	}

	/// <summary>
	/// Being a struct, each copy passed to SwapJewels is independent of the field. Init sets the
	/// coordinates to -1, which IsLegalSwap rejects until a second cell is set.
	/// </summary>
	private struct theSwap
	{
		public int jewelAx;
		public int jewelAy;
		public int jewelBx;
		public int jewelBy;
		public bool twiceClick;
		public bool isActive;

		public void Init()
		{
			jewelAx = jewelAy = -1;
			jewelBx = jewelBy = -1;
			isActive = false;
			twiceClick = false;
		}
	}


	// Use this for initialization
	private void Start()
	{
		// ResetData reads the holder fields, so they must be assigned before Start. Blicking needs
		// the blick layer that ResetData fills, so it is started last.
		Board.boardItemsMapPosition = null;
		ResetData();
		FixBoardPosition();
		StartCoroutine(Blicking(10));
	}


	/// <summary>
	/// Assigns holders by exact child name. Children with other names are ignored, and a later
	/// child with a repeated name overwrites the earlier one.
	/// </summary>
	private void GetHolders()
	{
		for (var i = 0; i < transform.childCount; i++)
		{
			switch (transform.GetChild(i).name)
			{
				case "Background":
					backgroundHolder = transform.GetChild(i);
					break;
				case "Borders":
					borderHolder = transform.GetChild(i);
					break;
				case "Gold":
					goldHolder = transform.GetChild(i);
					break;
				case "Jewels":
					jewelsHolder = transform.GetChild(i);
					break;
				case "Gadgets":
					gadgetHolder = transform.GetChild(i);
					break;
				case "Blicks":
					blicksHolder = transform.GetChild(i);
					break;
			}
		}
	}

	/// <summary>
	/// Holds the state at RESETING while the map is rebuilt, so Update does nothing until it is set
	/// back to PLAYING at the end. jewelsLeft counts every child of jewelsHolder, whatever its tag.
	/// </summary>
	private void ResetData()
	{
		//play with time
		if (MainGameController.Instance.playWithTime)
		{
			levelTime = UserProfiles.GetLevelTime();
		}

		jewelsLeft = jewelsHolder.childCount;
		movesCount = 0;
		mouseClickX = 0;
		mouseClickY = 0;
		startTime = 0;
		bestCombo = 0;
		needToDropJewels = false;
		needToCheckCascades = false;
		canSwap = true;
		theBoardState = BState.RESETING;
		CurrentlyMovingJewels = 0;
		totalTriplets = 0;
		delayDrop = 0;
		// The map must be allocated before AddExistingCells writes into it and before ResetJewels
		// checks the blick layer for empty cells.
		boardItemsMapPosition = new GameObject[4, boardSizeX, boardSizeY];
		tempBoardItemsList = new List<GameObject>();
		tempBoardItemsSpritesList = new List<Texture>();
		AddExistingCells();
		ResetJewels();
		theBoardState = BState.PLAYING;
	}

	/// <summary>
	/// The flag goes straight to SetActive and isActive, so true shows every jewel and enables
	/// board input, while false hides them and disables it. Update is called once per jewel; with
	/// false it returns early because isActive is already off.
	/// </summary>
	public void HideJewels(bool hide)
	{
		for (var i = 0; i < boardSizeY; i++)
		{
			for (var j = 0; j < boardSizeX; j++)
			{
				if (boardItemsMapPosition[jewels, j, i] != null && boardItemsMapPosition[jewels, j, i].tag == tagJewel)
				{
					if (!hide)
					{
						isActive = hide;
						Update();
						boardItemsMapPosition[jewels, j, i].SetActive(hide);
					}
					else
					{
						boardItemsMapPosition[jewels, j, i].SetActive(hide);
						isActive = hide;
						Update();
					}
				}
			}
		}
	}

	/// <summary>
	/// Despite its name, this spawns a blick instance in every empty blick-layer cell, at that
	/// cell's local position with z = -3, under blicksHolder.
	/// </summary>
	private void ResetJewels()
	{
		for (var i = 0; i < boardSizeY; i++)
		{
			for (var j = 0; j < boardSizeX; j++)
			{
				if (boardItemsMapPosition[blickCells, j, i] == null)
				{
					var blick = Instantiate(blickPref, Vector3.zero, Quaternion.identity) as GameObject;
					boardItemsMapPosition[blickCells, j, i] = blick;
					blick.transform.parent = blicksHolder;
					blick.transform.localPosition = new Vector3(j, i, -3);
				}
			}
		}
	}

	/// <summary>
	/// Jewel colour is the identity of the material's main texture. For each row, then each column,
	/// every equal neighbour pair that brings a run to three or more adds one. So a run of n adds n
	/// - 2: for the row A A A A B, pairs at j = 1 and j = 2 reach counters 3 and 4, giving 2. A
	/// pair with a missing texture leaves the counter unchanged, while a null or non-jewel cell
	/// resets it.
	/// </summary>
	private int CountMatch3()
	{
		var counter = 0;

			//row-wise
		for (var i = 0; i < boardSizeY; i++)
		{
			var tripletCounter = 1;

			for (var j = 0; j < boardSizeX; j++)
			{
				// Skips the last column, which has no right-hand neighbour to compare.
				if (!IsInBoardRange(j + 1, i))
				{
					continue;
				}
				if (boardItemsMapPosition[jewels, j, i] == null || boardItemsMapPosition[jewels, j + 1, i] == null ||
				    boardItemsMapPosition[jewels, j, i].tag != tagJewel || boardItemsMapPosition[jewels, j + 1, i].tag != tagJewel)
				{
					tripletCounter = 1;
					continue;
				}
				var left = boardItemsMapPosition[jewels, j, i].GetComponent<Jewel>();
				var right = boardItemsMapPosition[jewels, j + 1, i].GetComponent<Jewel>();
				if (left.jTexture.material.mainTexture == null || right.jTexture.material.mainTexture == null)
				{
					continue;
				}

				//current Spr = next Spr
				if (left.jTexture.material.mainTexture == right.jTexture.material.mainTexture)
				{
					tripletCounter++;
					if (tripletCounter >= 3)
					{
						counter++;
					}
				}
				else
				{
					tripletCounter = 1;
				}
				
			}
		}

			//column-wise
		for (var i = 0; i < boardSizeX; i++)
		{
			var tripletCounter = 1;
			for (var j = 0; j < boardSizeY; j++)
			{
				if (!IsInBoardRange(i, j + 1))
				{
					continue;
				}
				if (boardItemsMapPosition[jewels, i, j] == null || boardItemsMapPosition[jewels, i, j + 1] == null ||
				    boardItemsMapPosition[jewels, i, j].tag != tagJewel || boardItemsMapPosition[jewels, i, j + 1].tag != tagJewel)

				{
					tripletCounter = 1;
					continue;
				}
				var top = boardItemsMapPosition[jewels, i, j].GetComponent<Jewel>();
				var bottom = boardItemsMapPosition[jewels, i, j + 1].GetComponent<Jewel>();

					//empty textures
				if (top.jTexture.material.mainTexture == null || bottom.jTexture.material.mainTexture == null)
				{
					continue;
				}

				if (top.jTexture.material.mainTexture == bottom.jTexture.material.mainTexture)
				{
					tripletCounter++;
					if (tripletCounter >= 3)
					{
						counter++;
					}
				}
				else
				{
					tripletCounter = 1;
				}
				
			}
		}
		return counter;
	}

	/// <summary>
	/// Clears old hints, then tries each east and north swap between NORMAL jewels. Each trial
	/// exchanges the map entries and positions, calls CountMatch3 and then restores both. Once a
	/// trial gives any run, the inner break fires on this and every later row, so the scan ends at
	/// the first useful move.
	/// </summary>
	private int HowManyMovesLeft()
	{
		if (hintJewels != null)
		{
			foreach (var hintJewel in hintJewels)
			{
				if (hintJewel != null)
				{
					hintJewel.gameObject.GetComponent<Jewel>().showHint = false;
				}
			}
			hint = null;
		}
		hintJewels = new List<GameObject>();


		var count = 0;
		hintTimer = 0;
		for (var i = 0; i < boardSizeY; i++)
		{
			for (var j = 0; j < boardSizeX; j++)
			{
				if (count > 0)
				{
					break;
				}
				if (boardItemsMapPosition[jewels, j, i] == null || boardItemsMapPosition[jewels, j, i].tag != tagJewel ||
				    boardItemsMapPosition[jewels, j, i].GetComponent<Jewel>().state != Jewel.JState.NORMAL)
				{
					continue;
				}

					//east
				if (IsInBoardRange(j + 1, i) && boardItemsMapPosition[jewels, j + 1, i] != null &&
				    boardItemsMapPosition[jewels, j + 1, i].tag == tagJewel &&
				    boardItemsMapPosition[jewels, j + 1, i].GetComponent<Jewel>().state == Jewel.JState.NORMAL)
				{
						//new swap move
					var tempGO = boardItemsMapPosition[jewels, j, i];
					boardItemsMapPosition[jewels, j, i] = boardItemsMapPosition[jewels, j + 1, i];
					boardItemsMapPosition[jewels, j + 1, i] = tempGO;

					var tempPos = boardItemsMapPosition[jewels, j, i].transform.localPosition;
					boardItemsMapPosition[jewels, j, i].transform.localPosition = boardItemsMapPosition[jewels, j + 1, i].transform.localPosition;
					boardItemsMapPosition[jewels, j + 1, i].transform.localPosition = tempPos;

					var matchThree = CountMatch3();
					if (matchThree > 0)
					{
						var attemptingJewel = boardItemsMapPosition[jewels, j, i];
						// Nulling one jewel of the pair breaks any run it belongs to. A lower
						// count therefore means this jewel takes part in a match, so it and its
						// partner are stored as hint jewels.
						boardItemsMapPosition[jewels, j, i] = null;
						if (matchThree > CountMatch3())
						{
							if (!hintJewels.Contains(attemptingJewel))
							{
								hintJewels.Add(attemptingJewel);
								hintJewels.Add(boardItemsMapPosition[jewels, j + 1, i]);
							}
						}
						boardItemsMapPosition[jewels, j, i] = attemptingJewel;
						attemptingJewel = boardItemsMapPosition[jewels, j + 1, i];
						boardItemsMapPosition[jewels, j + 1, i] = null;
						if (matchThree > CountMatch3())
						{
							if (!hintJewels.Contains(attemptingJewel))
							{
								hintJewels.Add(attemptingJewel);
								hintJewels.Add(boardItemsMapPosition[jewels, j, i]);
							}
						}
						boardItemsMapPosition[jewels, j + 1, i] = attemptingJewel;
					}
					count += matchThree;

						//undo move
					boardItemsMapPosition[jewels, j + 1, i].transform.localPosition = boardItemsMapPosition[jewels, j, i].transform.localPosition;
					boardItemsMapPosition[jewels, j, i].transform.localPosition = tempPos;

					boardItemsMapPosition[jewels, j + 1, i] = boardItemsMapPosition[jewels, j, i];
					boardItemsMapPosition[jewels, j, i] = tempGO;
				}

				if (count > 0)
				{
					break;
				}

					//north
				if (IsInBoardRange(j, i + 1) && boardItemsMapPosition[jewels, j, i + 1] != null &&
				    boardItemsMapPosition[jewels, j, i + 1].tag == tagJewel &&
				    boardItemsMapPosition[jewels, j, i + 1].GetComponent<Jewel>().state == Jewel.JState.NORMAL)
				{
					//new swap move
					var tempGO = boardItemsMapPosition[jewels, j, i];
					boardItemsMapPosition[jewels, j, i] = boardItemsMapPosition[jewels, j, i + 1];
					boardItemsMapPosition[jewels, j, i + 1] = tempGO;

					var tempPos = boardItemsMapPosition[jewels, j, i].transform.localPosition;
					boardItemsMapPosition[jewels, j, i].transform.localPosition = boardItemsMapPosition[jewels, j, i + 1].transform.localPosition;
					boardItemsMapPosition[jewels, j, i + 1].transform.localPosition = tempPos;
					var matchThree = CountMatch3();
					if (matchThree > 0)
					{
						var attemptingJewel = boardItemsMapPosition[jewels, j, i];
						boardItemsMapPosition[jewels, j, i] = null;
						if (matchThree > CountMatch3())
						{
							if (!hintJewels.Contains(attemptingJewel))
							{
								hintJewels.Add(attemptingJewel);
								hintJewels.Add(boardItemsMapPosition[jewels, j, i + 1]);
							}
						}
						boardItemsMapPosition[jewels, j, i] = attemptingJewel;
						attemptingJewel = boardItemsMapPosition[jewels, j, i + 1];
						boardItemsMapPosition[jewels, j, i + 1] = null;
						if (matchThree > CountMatch3())
						{
							
							if (!hintJewels.Contains(attemptingJewel))
							{
								hintJewels.Add(attemptingJewel);
								hintJewels.Add(boardItemsMapPosition[jewels, j, i]);
							}
						}
						boardItemsMapPosition[jewels, j, i + 1] = attemptingJewel;
					}
					count += matchThree;

					//undo move

					boardItemsMapPosition[jewels, j, i + 1].transform.localPosition = boardItemsMapPosition[jewels, j, i].transform.localPosition;
					boardItemsMapPosition[jewels, j, i].transform.localPosition = tempPos;

					boardItemsMapPosition[jewels, j, i + 1] = boardItemsMapPosition[jewels, j, i];
					boardItemsMapPosition[jewels, j, i] = tempGO;
				}
			}
		}
		return count;
	}

	private bool IsNull(int type, int x, int y)
	{
		return boardItemsMapPosition[type, x, y] == null;
	}

	/// <summary>
	/// Valid cells are 0 to size - 1 on each axis: with boardSizeX = 8, x = 7 is in range and x = 8
	/// is not.
	/// </summary>
	private bool IsInBoardRange(int x, int y)
	{
		return !(x > boardSizeX - 1 || y > boardSizeY - 1 || x < 0 || y < 0);
	}


	/// <summary>
	/// Goes through holders 0 to 4 in order: jewels, gold and background go to their own layers,
	/// while borders (3) and gadgets (4) go into the jewels layer, so they overwrite a jewel in the
	/// same cell and take part in falling. Positions are rounded, so a child at (2.02, 4.98) lands
	/// in cell (2, 5).
	/// </summary>
	private void AddExistingCells()
	{
		Transform holder = null;
		for (var i = jewels; i <= 4; i++)
		{
			switch (i)
			{
				case jewels:
					holder = jewelsHolder;
					break;
				case goldenCells:
					holder = goldHolder;
					break;
				case backgroundCells:
					holder = backgroundHolder;
					break;
				case 3:
					holder = borderHolder;
					break;
				case 4:
					holder = gadgetHolder;
					break;
			}
			if (holder.childCount > 0)
			{
				foreach (Transform child in holder)
				{
					int xPos, yPos;
					xPos = Mathf.RoundToInt(child.localPosition.x);
					yPos = Mathf.RoundToInt(child.localPosition.y);
					if (i < 3)
					{
						boardItemsMapPosition[i, xPos, yPos] = child.gameObject;
					}
					else
					{
						boardItemsMapPosition[jewels, xPos, yPos] = child.gameObject;
					}
				}
			}
		}
	}

	private void FixBoardPosition()
	{
		// Centres the grid on the origin: for an 8 by 8 board the position is (-3.5, -4, 3.5).
		transform.position = new Vector3(-boardSizeX / 2f + .5f, -boardSizeY / 2f, 3.5f);
	}

	/// <summary>
	/// Per-frame loop. It bails out on reset, game over, inactive board or moving jewels, then
	/// handles hover, the drop delay, cascades and swap checks. After that come the level-end
	/// check, mouse selection and swap input, and finally a pending drop.
	/// </summary>
	private void Update()
	{
		if (theBoardState == BState.RESETING)
		{
			return;
		}
		if (theBoardState == BState.GAMEOVER)
		{
			return;
		}
		if (!isActive)
		{
			return;
		}

		if (CurrentlyMovingJewels > 0)
		{
			return;
		}

		OnHover();

		// While the drop delay runs, everything after hover (checks, input, dropping) waits.
		if (delayDrop > 0)
		{
			delayDrop -= Time.deltaTime;
			return;
		}

		if (CurrentlyMovingJewels > 0)
		{
			theBoardState = BState.DROP_JEWELS;
		}
		else
		{
			if (needToCheckCascades)
			{
				CheckForCascades();
				needToCheckCascades = false;
			}

			// SwapJewels has already exchanged the map entries. If no run formed, calling it again
			// with the same coordinates moves both jewels back to their old cells, and the unused
			// snapshot is dropped.
			if (validateSwap)
			{
				var match3Count = CountMatch3();
				if (match3Count == 0)
				{
					DestroyLastMove();

					SwapJewels(swapping);
				}
				else
				{
					RemoveTriplets();
				}
				validateSwap = false;
			}
			if (swapping.isActive)
			{
				theBoardState = BState.SWAPPING;
			}
			else
			{
				if (theBoardState != BState.GAMEOVER)
				{
					theBoardState = BState.PLAYING;
				}
			}
		}

		// Runs each frame until the state is GAMEOVER, after which Update returns at the top. A
		// notification is shown only when TrophyChecker returns false, and level 50 and above get
		// a different text.
		if (jewelsLeft == 0)
		{
			theBoardState = BState.GAMEOVER;
			if (!puzzleController.TrophyChecker(new TrophyCheck(TrophyCheckerId.PuzzleLevel,
				    MainGameController.Instance.puzzleLevel)))
			{
				if (MainGameController.Instance.puzzleLevel >= 50)
				{
					puzzleController.ShowNotification(Texts.YouHaveFoundYourLostTreasures);
				}
				else
				{
					puzzleController.ShowNotification(Texts.LevelComplete);
				}
			}
		}

		if (theBoardState != BState.PLAYING && theBoardState != BState.SWAPPING && CurrentlyMovingJewels != 0)
		{
			return;
		}
		//clickFields
		if (Input.GetMouseButton(0) && CurrentlyMovingJewels == 0 && !needToDropJewels)
		{
			var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			LayerMask mask = 1 << 8;
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit, 30, mask))
			{
				
				if (hit.transform.tag == tagJewel && hit.transform.GetComponent<Jewel>().state == Jewel.JState.NORMAL)
				{
					mouseClickX = Mathf.RoundToInt(hit.transform.localPosition.x);
					mouseClickY = Mathf.RoundToInt(hit.transform.localPosition.y);
					if (!selectedJewels.Contains(hit.transform.GetComponent<Jewel>()) && selectedJewels.Count < 2)
					{
						hit.transform.GetComponent<Jewel>().Pick(true);
						selectedJewels.Add(hit.transform.GetComponent<Jewel>());
					}
				}
				else
				{
					//bad hit
					ClearSelectedJewels();
					mouseClickY = -1;
					mouseClickX = -1;
				}
			}
			else
			{
				ClearSelectedJewels();
			}
		}
		//reset selection
		if (swapping.twiceClick && swapping.isActive)
		{
			ClearSelectedJewels();
			swapping.jewelBx = mouseClickX;
			swapping.jewelBy = mouseClickY;
		}

		// The first press sets A and enters SWAPPING. On later frames the current cell becomes B.
		// If B is more than one cell away on either axis, the swap is cancelled.
		if (canSwap && mouseClickX > -1 && Input.GetMouseButton(0))
		{
			if (theBoardState != BState.SWAPPING && !mouseLeftDown)
			{
				swapping.Init();
				
				swapping.isActive = true;
				swapping.jewelAx = mouseClickX;
				swapping.jewelAy = mouseClickY;
				theBoardState = BState.SWAPPING;
				mouseLeftDown = true;
			}
			else
			{
				swapping.jewelBx = mouseClickX;
				swapping.jewelBy = mouseClickY;
				var xOffset = swapping.jewelAx - swapping.jewelBx;
				var yOffset = swapping.jewelAy - swapping.jewelBy;
				if (Mathf.Abs(xOffset) > 1 || Mathf.Abs(yOffset) > 1)
				{
					swapping.isActive = false;
					theBoardState = BState.PLAYING;
				}
				if (selectedJewels.Count > 1)
				{
					ClearSelectedJewels();
				}
			}
		}

		// Example: pressing on (2, 3) sets A = (2, 3). Dragging onto (3, 3) on a later frame sets
		// B = (3, 3), giving offset (-1, 0), so the swap passes IsLegalSwap and runs. The click
		// coordinates go back to -1 each handled frame, so every frame needs a fresh hit on a
		// jewel.
		if (canSwap && Input.GetMouseButton(0) && theBoardState != BState.GAMEOVER)
		{
			mouseLeftDown = false;
			if (theBoardState == BState.SWAPPING)
			{
				if (mouseClickX == swapping.jewelAx && mouseClickY == swapping.jewelAy)
				{
				}
				else if (!IsLegalSwap())
				{
					swapping.isActive = false;
					theBoardState = BState.PLAYING;
					ClearSelectedJewels();
				}
				else if (!swapping.twiceClick)
				{
					//remember move
					RememberMove();

					swapping.isActive = false;
					SwapJewels(swapping);
					validateSwap = true;
					ClearSelectedJewels();
				}
				mouseClickY = -1;
				mouseClickX = -1;
			}
		}

		// CheckForFallingJewels sets needToCheckCascades, which is handled on a later frame once
		// no jewels are moving.
		if (needToDropJewels && delayDrop <= 0)
		{
			needToDropJewels = false;
			CheckForFallingJewels();
		}
	}

	/// <summary>
	/// Drops the snapshot RememberMove stored for a swap that made no run, so the move count and
	/// history stay in step.
	/// </summary>
	private void DestroyLastMove()
	{
		movesList.RemoveAt(movesList.Count - 1);
		movesCount--;
		Debug.Log("DestroyLastMove");
	}

	/// <summary>
	/// Also recounts jewelsLeft from the live jewels layer. The snapshot array copies references to
	/// the same GameObjects, not the objects themselves.
	/// </summary>
	private void RememberMove()
	{
		movesCount++;
		jewelsLeft = 0;
		var move = new GameObject[boardSizeX, boardSizeY];
		for (var i = 0; i < boardSizeX; i++)
		{
			for (var j = 0; j < boardSizeY; j++)
			{

				if (boardItemsMapPosition[jewels, i, j] != null && boardItemsMapPosition[jewels, i, j].tag == tagJewel)
				{
					jewelsLeft++;
				}
				move[i, j] = boardItemsMapPosition[jewels, i, j];
			}
		}
		movesList.Add(move);
	}

	/// <summary>
	/// Only when idle and at least one move was made: restores the first snapshot, puts each object
	/// back at its integer cell with z = 0, and empties the history.
	/// </summary>
	public void ResetBoard()
	{
		if (theBoardState == BState.PLAYING && movesCount > 0)
		{
			jewelsLeft = 0;
			for (var i = 0; i < boardSizeX; i++)
			{
				for (var j = 0; j < boardSizeY; j++)
				{
					if (movesList[0][i, j] != null && movesList[0][i, j].tag == tagJewel)
					{
						jewelsLeft++;
					}
					boardItemsMapPosition[jewels, i, j] = movesList[0][i, j];
					if (boardItemsMapPosition[jewels, i, j] != null)
					{
						boardItemsMapPosition[jewels, i, j].transform.localPosition = new Vector3(i, j, 0);
					}
				}
			}
			movesList.Clear();
			movesCount = 0;
		}
	}

	/// <summary>
	/// Restores the latest snapshot, the layout before the last swap, and recounts jewelsLeft from
	/// it.
	/// </summary>
	public void UndoMove()
	{
		if (theBoardState == BState.PLAYING && movesCount > 0)
		{
			jewelsLeft = 0;
			for (var i = 0; i < boardSizeX; i++)
			{
				for (var j = 0; j < boardSizeY; j++)
				{

					if (movesList[movesList.Count - 1][i, j] != null && movesList[movesList.Count - 1][i, j].tag == tagJewel)
					{
						jewelsLeft++;
					}
					boardItemsMapPosition[jewels, i, j] = movesList[movesList.Count - 1][i, j];
					if (boardItemsMapPosition[jewels, i, j] != null)
					{
						boardItemsMapPosition[jewels, i, j].transform.localPosition = new Vector3(i, j, 0);
					}
				}
			}
			movesList.RemoveAt(movesCount - 1);
			movesCount--;
		}
	}

	/// <summary>
	/// Skipped while a gadget is in use. The raycast has no layer mask, and hits on objects other
	/// than jewels or gadgets leave the current hover as it is.
	/// </summary>
	private void OnHover()
	{
		if (!useGadget)
		{
			var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit, 30) && (hit.transform.tag == tagJewel || hit.transform.tag == tagGadget))
			{
				if (!hoverList.Contains(hit.transform.gameObject))
				{
					if (hoverList.Count > 0)
					{
						foreach (var gObject in hoverList)
						{
							if (gObject != null && gObject.tag == tagJewel)
							{
								gObject.GetComponent<Jewel>().Hover(false);
							}
						}
					}
					if (hit.transform.tag == tagJewel)
					{
						hit.transform.GetComponent<Jewel>().Hover(true);
					}
					hoverList.Clear();
					hoverList.Add(hit.transform.gameObject);
				}
			}
		}
	}

	/// <summary>
	/// Setting useGadget also turns off hover highlighting. The stored id is checked in
	/// ClearTempBoardItemsLists.
	/// </summary>
	public void UseGadget(int gadget)
	{
		ActivateGadget(true);
		this.gadget = gadget;
	}

	public void ActivateGadget(bool active)
	{
		useGadget = active;
	}

	/// <summary>
	/// Removes bonus highlights from jewels and restores rock colour to opaque white.
	/// tempBoardItemsSpritesList runs parallel to tempBoardItemsList, so an item's saved texture is
	/// found at that item's own index.
	/// </summary>
	public void ClearTempBoardItemsLists()
	{
		foreach (var gObject in tempBoardItemsList)
		{
			if (gObject != null)
			{
				if (gObject.tag == tagJewel)
				{
					gObject.GetComponent<Jewel>().BonusSelection(false);
				}
				else if (gObject.tag == tagRock)
				{
					gObject.GetComponent<Rock>().rTexture.color = new Color(1, 1, 1, 1);
				}
			}
				//reset texture if destroy
			if (gadget == 2)
			{
				gObject.GetComponent<Jewel>().jTexture.material.mainTexture = tempBoardItemsSpritesList[tempBoardItemsList.IndexOf(gObject)];
			}
		}

		tempBoardItemsList.Clear();
		tempBoardItemsSpritesList.Clear();
	}

	public void ClearSelectedJewels()
	{
		foreach (var jewel in selectedJewels)
		{
			if (jewel != null)
			{
				jewel.Pick(false);
			}
		}
		selectedJewels.Clear();
	}

	/// <summary>
	/// Scans from the bottom row up. Each empty cell pulls down the first object above its run of
	/// holes. Example: a column with empty y0 and y1 and a NORMAL jewel at y2 gives holes = 2, so
	/// that jewel moves to y0 with Move(4, 2). Cells only fill from objects already in the column.
	/// </summary>
	public void CheckForFallingJewels()
	{
		for (var i = 0; i < boardSizeY; i++)
		{
			for (var j = 0; j < boardSizeX; j++)
			{
				if (boardItemsMapPosition[jewels, j, i] != null)
				{
					continue;
				}
				var holes = HowManyHolesAbove(j, i);
				ShiftJewelsDown(j, i, holes);
			}
		}
		needToCheckCascades = true;
	}

	/// <summary>
	/// Only NORMAL jewels and gadgets are moved, each with direction 4 (toward lower y) by the hole
	/// count. If the source is out of range or is another kind of object, the cell stays empty.
	/// </summary>
	private void ShiftJewelsDown(int x, int y, int holes)
	{
		if (holes > 0 && IsInBoardRange(x, y + holes) && boardItemsMapPosition[jewels, x, y + holes] != null &&
		    boardItemsMapPosition[jewels, x, y + holes].tag == tagJewel &&
		    boardItemsMapPosition[jewels, x, y + holes].GetComponent<Jewel>().state == Jewel.JState.NORMAL)
		{
			boardItemsMapPosition[jewels, x, y] = boardItemsMapPosition[jewels, x, y + holes];

			boardItemsMapPosition[jewels, x, y].GetComponent<Jewel>().Move(4, holes);
			boardItemsMapPosition[jewels, x, y + holes] = null;
		}
		else if (holes > 0 && IsInBoardRange(x, y + holes) && boardItemsMapPosition[jewels, x, y + holes] != null &&
		         boardItemsMapPosition[jewels, x, y + holes].tag == tagGadget)
		{
			boardItemsMapPosition[jewels, x, y] = boardItemsMapPosition[jewels, x, y + holes];
			boardItemsMapPosition[jewels, x, y].GetComponent<Gadget>().Move(4, holes);
			boardItemsMapPosition[jewels, x, y + holes] = null;
		}
	}

	/// <summary>
	/// Counts the cell itself plus the empty cells and trigger borders above it. A non-NORMAL
	/// jewel, rock or placeholder above blocks the fall. The hole then gets a placeholder named
	/// tagDummy, parented to the blocker, and 0 is returned. A cell below such a placeholder sees
	/// it as a blocker in turn, so placeholders stack down the column.
	/// </summary>
	private int HowManyHolesAbove(int x, int y)
	{
		var holes = 1;
		for (var i = y + 1; i < boardSizeY; i++)
		{
			if (boardItemsMapPosition[jewels, x, i] == null)
			{
				holes++;
			}
			else if (boardItemsMapPosition[jewels, x, i] != null && boardItemsMapPosition[jewels, x, i].tag == tagBorder &&
			         boardItemsMapPosition[jewels, x, i].GetComponent<Border>().isTrigger)
			{
				holes++;
			}
			else if ((boardItemsMapPosition[jewels, x, i].tag == tagJewel &&
			          boardItemsMapPosition[jewels, x, i].GetComponent<Jewel>().state != Jewel.JState.NORMAL) ||
			         boardItemsMapPosition[jewels, x, i].tag == tagRock || boardItemsMapPosition[jewels, x, i].name == tagDummy)
			{
				boardItemsMapPosition[jewels, x, y] = new GameObject();
				boardItemsMapPosition[jewels, x, y].transform.parent = boardItemsMapPosition[jewels, x, i].transform;
				boardItemsMapPosition[jewels, x, y].name = tagDummy;
				boardItemsMapPosition[jewels, x, y].transform.localPosition = Vector3.zero;

				holes = 0;
				break;
			}
			else
			{
				break;
			}
		}
		return holes;
	}

	/// <summary>
	/// Counts every empty jewel-layer cell in column x, wherever the empty cells are.
	/// </summary>
	private int HowLowMustJewelGo(int x)
	{
		var count = 0;
		for (var i = boardSizeY - 1; i >= 0; i--)
		{
			if (boardItemsMapPosition[jewels, x, i] == null)
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// Called once falling has finished. If new runs formed, RemoveTriplets arms another drop and
	/// the loop goes on. Otherwise swapping is unlocked, chain counters are reset, and a board with
	/// no remaining match gets the lose notification.
	/// </summary>
	public void CheckForCascades()
	{
		var newJewels = RemoveTriplets();
		if (newJewels == 0)
		{
			canSwap = true;

			totalTriplets = 0;
			totalRemovedJewels = 0;

			movesLeft = HowManyMovesLeft();
			if (movesLeft == 0)
			{
				puzzleController.ShowNotification(Texts.YouLose);
			}
		}
	}

	public void PopulateWithNewJewels()
	{
	}

	/// <summary>
	/// Marks cells in a bool grid, so a jewel shared by a row run and a column run is removed once.
	/// Rocks orthogonally next to a matched NORMAL jewel are marked too. Returns CountMatch3's
	/// count from before removal, not the number of removed objects.
	/// </summary>
	public int RemoveTriplets()
	{
		var count = CountMatch3();
		if (count == 0)
		{
			return 0;
		}
		var removedJewels = 0;

		var removeJewel = new bool[boardSizeX, boardSizeY];

		for (var i = 0; i < boardSizeY; i++)
		{
			var counter = 1;
			var startsAt = 0;
			var endsAt = 0;

			// A run closes when a pair breaks. Example: for the row A A A B, j = 2 hits the else
			// branch with counter 3, marking cells 0 to 2, and startsAt moves to 3. The last
			// column always takes the else branch, because its right neighbour is out of range.
			for (var j = 0; j < boardSizeX; j++)
			{
				if (IsInBoardRange(j, i) && IsInBoardRange(j + 1, i) && boardItemsMapPosition[jewels, j, i] != null &&
				    boardItemsMapPosition[jewels, j + 1, i] != null &&
				    boardItemsMapPosition[jewels, j, i].tag == boardItemsMapPosition[jewels, j + 1, i].tag &&
				    boardItemsMapPosition[jewels, j, i].tag == tagJewel && boardItemsMapPosition[jewels, j, i].GetComponent<Jewel>().jTexture.material.mainTexture == boardItemsMapPosition[jewels, j + 1, i].GetComponent<Jewel>().jTexture.material.mainTexture)
				{
					counter++;
					endsAt = j + 1;
				}
				else
				{
					if (counter >= 3)
					{
						totalTriplets++;
						ScoreMatch3(counter, startsAt, endsAt, i, true);
						// Only runs removed during the check of a player swap update the
						// same-colour streak. Runs from cascades do not.
						if (validateSwap)
						{
							if (boardItemsMapPosition[jewels, startsAt, i].GetComponent<Jewel>().jTexture.material.mainTexture == oneColorTexture)
							{
								oneColorCounter++;
							}
							else if(boardItemsMapPosition[jewels, startsAt, i].GetComponent<Jewel>().jTexture.material.mainTexture != oneColorTexture || oneColorTexture == null)
							{
								oneColorCounter = 1;
								oneColorTexture = boardItemsMapPosition[jewels, startsAt, i].GetComponent<Jewel>().jTexture.material.mainTexture;
							}
						}
						for (var k = startsAt; k <= endsAt; k++)
						{
							if (boardItemsMapPosition[jewels, k, i].GetComponent<Jewel>().state == Jewel.JState.NORMAL)
							{
								if (IsInBoardRange(k, i + 1) && !IsNull(jewels, k, i + 1) &&
								    boardItemsMapPosition[jewels, k, i + 1].tag == tagRock)
								{
									removeJewel[k, i + 1] = true;
								}
								if (IsInBoardRange(k, i - 1) && !IsNull(jewels, k, i - 1) &&
								    boardItemsMapPosition[jewels, k, i - 1].tag == tagRock)
								{
									removeJewel[k, i - 1] = true;
								}
								if (IsInBoardRange(k + 1, i) && !IsNull(jewels, k + 1, i) &&
								    boardItemsMapPosition[jewels, k + 1, i].tag == tagRock)
								{
									removeJewel[k + 1, i] = true;
								}
								if (IsInBoardRange(k - 1, i) && !IsNull(jewels, k - 1, i) &&
								    boardItemsMapPosition[jewels, k - 1, i].tag == tagRock)
								{
									removeJewel[k - 1, i] = true;
								}
							}
							removeJewel[k, i] = true;
						}
					}
					counter = 1;
					startsAt = j + 1;
					endsAt = 0;
				}
			}

			if (counter >= 3 && endsAt == boardSizeX - 1)
			{
				totalTriplets++;
				ScoreMatch3(counter, startsAt, endsAt, i, true);
				if (validateSwap)
				{
					if (boardItemsMapPosition[jewels, startsAt, i].GetComponent<Jewel>().jTexture.material.mainTexture == oneColorTexture)
					{
						oneColorCounter++;
					}
					else if (boardItemsMapPosition[jewels, startsAt, i].GetComponent<Jewel>().jTexture.material.mainTexture != oneColorTexture || oneColorTexture == null)
					{
						oneColorCounter = 1;
						oneColorTexture = boardItemsMapPosition[jewels, startsAt, i].GetComponent<Jewel>().jTexture.material.mainTexture;
					}
				}
				for (var k = startsAt; k <= endsAt; k++)
				{
					if (boardItemsMapPosition[jewels, k, i].GetComponent<Jewel>().state == Jewel.JState.NORMAL)
					{
						if (IsInBoardRange(k, i + 1) && !IsNull(jewels, k, i + 1) &&
						    boardItemsMapPosition[jewels, k, i + 1].tag == tagRock)
						{
							removeJewel[k, i + 1] = true;
						}
						if (IsInBoardRange(k, i - 1) && !IsNull(jewels, k, i - 1) &&
						    boardItemsMapPosition[jewels, k, i - 1].tag == tagRock)
						{
							removeJewel[k, i - 1] = true;
						}
						if (IsInBoardRange(k + 1, i) && !IsNull(jewels, k + 1, i) &&
						    boardItemsMapPosition[jewels, k + 1, i].tag == tagRock)
						{
							removeJewel[k + 1, i] = true;
						}
						if (IsInBoardRange(k - 1, i) && !IsNull(jewels, k - 1, i) &&
						    boardItemsMapPosition[jewels, k - 1, i].tag == tagRock)
						{
							removeJewel[k - 1, i] = true;
						}
					}
					removeJewel[k, i] = true;
				}
			}
		}

		//now in columns
		for (var i = 0; i < boardSizeX; i++)
		{
			var counter = 1;
			var startPosition = 0;
			var endPosition = 0;

			for (var j = 0; j < boardSizeY; j++)
			{
				if (IsInBoardRange(i, j + 1) && boardItemsMapPosition[jewels, i, j] != null &&
				    boardItemsMapPosition[jewels, i, j + 1] != null &&
				    boardItemsMapPosition[jewels, i, j].tag == boardItemsMapPosition[jewels, i, j + 1].tag &&
				    boardItemsMapPosition[jewels, i, j].tag == tagJewel && boardItemsMapPosition[jewels, i, j].GetComponent<Jewel>().jTexture.material.mainTexture == boardItemsMapPosition[jewels, i, j + 1].GetComponent<Jewel>().jTexture.material.mainTexture)
				{
					counter++;
					endPosition = j + 1;
				}
				else
				{
					if (counter >= 3)
					{
						totalTriplets++;

						// Scoring ignores orientation and position; only the span and the chain
						// count affect the points.
						ScoreMatch3(counter, startPosition, endPosition, i, false);

						for (var k = startPosition; k <= endPosition; k++)
						{
							if (boardItemsMapPosition[jewels, i, k].GetComponent<Jewel>().state == Jewel.JState.NORMAL)
							{
								if (IsInBoardRange(i + 1, k) && !IsNull(jewels, i + 1, k) &&
								    boardItemsMapPosition[jewels, i + 1, k].tag == tagRock)
								{
									removeJewel[i + 1, k] = true;
								}
								if (IsInBoardRange(i - 1, k) && !IsNull(jewels, i - 1, k) &&
								    boardItemsMapPosition[jewels, i - 1, k].tag == tagRock)
								{
									removeJewel[i - 1, k] = true;
								}
								if (IsInBoardRange(i, k + 1) && !IsNull(jewels, i, k + 1) &&
								    boardItemsMapPosition[jewels, i, k + 1].tag == tagRock)
								{
									removeJewel[i, k + 1] = true;
								}
								if (IsInBoardRange(i, k - 1) && !IsNull(jewels, i, k - 1) &&
								    boardItemsMapPosition[jewels, i, k - 1].tag == tagRock)
								{
									removeJewel[i, k - 1] = true;
								}
							}
							removeJewel[i, k] = true;
						}
					}
					counter = 1;
					startPosition = j + 1;
					endPosition = 0;
				}
			}

			if (counter >= 3 && endPosition == boardSizeY - 1)
			{
				ScoreMatch3(counter, startPosition, endPosition, i, false);
				totalTriplets++;
				for (var k = startPosition; k <= endPosition; k++)
				{
					if (boardItemsMapPosition[jewels, i, k].GetComponent<Jewel>().state == Jewel.JState.NORMAL)
					{
						if (IsInBoardRange(i + 1, k) && !IsNull(jewels, i + 1, k) &&
						    boardItemsMapPosition[jewels, i + 1, k].tag == tagRock)
						{
							removeJewel[i + 1, k] = true;
						}
						if (IsInBoardRange(i - 1, k) && !IsNull(jewels, i - 1, k) &&
						    boardItemsMapPosition[jewels, i - 1, k].tag == tagRock)
						{
							removeJewel[i - 1, k] = true;
						}
						if (IsInBoardRange(i, k + 1) && !IsNull(jewels, i, k + 1) &&
						    boardItemsMapPosition[jewels, i, k + 1].tag == tagRock)
						{
							removeJewel[i, k + 1] = true;
						}
						if (IsInBoardRange(i, k - 1) && !IsNull(jewels, i, k - 1) &&
						    boardItemsMapPosition[jewels, i, k - 1].tag == tagRock)
						{
							removeJewel[i, k - 1] = true;
						}
					}
					removeJewel[i, k] = true;
				}
			}
		}

		// Rocks die in place and count toward totalRemovedJewels. Jewels go through RemoveJewelAt,
		// which does its own counting.
		for (var i = 0; i < boardSizeY; i++)
		{
			for (var j = 0; j < boardSizeX; j++)
			{
				if (removeJewel[j, i])
				{
					removedJewels++;
					if (boardItemsMapPosition[jewels, j, i].tag == tagJewel)
					{
						RemoveJewelAt(j, i);
					}
					else if (boardItemsMapPosition[jewels, j, i].tag == tagRock)
					{
						boardItemsMapPosition[jewels, j, i].GetComponent<Rock>().Die();
						totalRemovedJewels++;
					}
				}
			}
		}
		// Keeps the largest chain total seen so far.
		longestChaine = longestChaine < totalRemovedJewels ? totalRemovedJewels : longestChaine;
		NeedToDrop();
		return count;
	}

	/// <summary>
	/// The multiplier is the number of runs in the chain, capped at 5. The span is the run length
	/// minus one. Example: the first 3-run of a chain gives 2 * 5 * 1 * 5 = 50, and a 4-run scored
	/// as the fourth run gives 3 * 5 * 4 * 5 = 300.
	/// </summary>
	private void ScoreMatch3(int counter, int startsAt, int endsAt, int xyPos, bool orientation)
	{
		//CHAIN REACTION ++
		var multy = totalTriplets > 5 ? 5 : totalTriplets;

		var longItem = endsAt - startsAt;
		var scorePerItem = longItem * 5 * multy * 5;
		score += scorePerItem;
	}

	/// <summary>
	/// Each call adds 0.3 seconds, so calls made before the delay runs out add up. canSwap stays
	/// false until CheckForCascades finds no run.
	/// </summary>
	public void NeedToDrop()
	{
		needToDropJewels = true;
		delayDrop += .3f;
		canSwap = false;
	}

	/// <summary>
	/// The map cell is cleared only for a NORMAL jewel. Die is called in every case with the cell
	/// coordinates.
	/// </summary>
	public void RemoveJewelAt(int x, int y)
	{
		if (IsInBoardRange(x, y))
		{
			var objectToRemove = boardItemsMapPosition[jewels, x, y];
			var jewel = objectToRemove.gameObject.GetComponent<Jewel>();
			if (jewel.state == Jewel.JState.NORMAL)
			{
				boardItemsMapPosition[jewels, x, y] = null;
			}
			jewel.Die(x, y, string.Empty);
			totalRemovedJewels++;
		}
	}

	/// <summary>
	/// Unset coordinates (-1) and empty cells are rejected. Only orthogonal neighbours pass: an
	/// offset of (1, 1) passes the distance test but fails the final one.
	/// </summary>
	public bool IsLegalSwap()
	{
		if (swapping.jewelAx < 0 || swapping.jewelBx < 0)
		{
			return false;
		}
		if (boardItemsMapPosition[jewels, swapping.jewelAx, swapping.jewelAy] == null ||
		    boardItemsMapPosition[jewels, swapping.jewelBx, swapping.jewelBy] == null)
		{
			return false;
		}

		var xOffset = swapping.jewelAx - swapping.jewelBx;
		var yOffset = swapping.jewelAy - swapping.jewelBy;
		if (Mathf.Abs(xOffset) > 1 || Mathf.Abs(yOffset) > 1)
		{
			return false;
		}

		//legal swap
		if (Mathf.Abs(xOffset) == 1 && yOffset == 0 || Mathf.Abs(yOffset) == 1 && xOffset == 0)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Direction codes as used here are 1 for +x, 2 for -x, 3 for +y and 4 for -y. Each jewel moves
	/// toward the other's cell. If either jewel is not NORMAL, nothing moves and the map is left
	/// unchanged.
	/// </summary>
	private void SwapJewels(theSwap swap)
	{
		int dirA, dirB;
		var swapLimit = false;

		if (swap.jewelAx > swap.jewelBx)
		{
			dirA = 2;
			dirB = 1;
		}
		else if (swap.jewelBx > swap.jewelAx)
		{
			dirA = 1;
			dirB = 2;
		}
		else if (swap.jewelAy > swap.jewelBy)
		{
			dirA = 4;
			dirB = 3;
		}
		else
		{
			dirA = 3;
			dirB = 4;
		}
		if (boardItemsMapPosition[jewels, swap.jewelAx, swap.jewelAy].GetComponent<Jewel>().state == Jewel.JState.NORMAL &&
		    boardItemsMapPosition[jewels, swap.jewelBx, swap.jewelBy].GetComponent<Jewel>().state == Jewel.JState.NORMAL)
		{
			swapLimit = false;
		}
		else
		{
			swapLimit = true;
		}

		if (!swapLimit)
		{
			var jewel = boardItemsMapPosition[jewels, swap.jewelAx, swap.jewelAy].gameObject.GetComponent<Jewel>();
			jewel.Move(dirA);
			jewel = boardItemsMapPosition[jewels, swap.jewelBx, swap.jewelBy].gameObject.GetComponent<Jewel>();
			jewel.Move(dirB);
			var temp = boardItemsMapPosition[jewels, swap.jewelAx, swap.jewelAy];
			boardItemsMapPosition[jewels, swap.jewelAx, swap.jewelAy] = boardItemsMapPosition[jewels, swap.jewelBx, swap.jewelBy];
			boardItemsMapPosition[jewels, swap.jewelBx, swap.jewelBy] = temp;
		}
	}

	/// <summary>
	/// Waits one extra second the first time, then every delay seconds activates the blick in the
	/// top-left cell and starts a new copy of itself, so the blink repeats for as long as this
	/// component runs coroutines.
	/// </summary>
	private IEnumerator Blicking(int delay)
	{
		if (start)
		{
			yield return new WaitForSeconds(1);
			boardItemsMapPosition[blickCells, 0, boardSizeY - 1].GetComponent<Blick>().isActive = true;
			start = false;
		}
		yield return new WaitForSeconds(delay);
		boardItemsMapPosition[blickCells, 0, boardSizeY - 1].GetComponent<Blick>().isActive = true;
		StartCoroutine(Blicking(delay));
	}
}

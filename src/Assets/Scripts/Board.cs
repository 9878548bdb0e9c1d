/*
 * Runs a match-three board. A static three-dimensional array, indexed by layer, x and y, holds the
 * jewels, golden cells, background, and the blick effects over each cell. The board is filled with
 * random sprites that make no starting match. Each Update returns early while the board is
 * resetting or over, while inactive, or while pieces are moving. Otherwise it turns mouse input
 * into swaps, gadget previews or hints. A swap is checked a frame later. RemoveTriplets clears
 * runs and calls NeedToDrop. After the drop delay, CheckForFallingJewels shifts pieces down and
 * spawns new jewels, and then flags a cascade check. When a chain ends, HowManyMovesLeft rebuilds
 * the hint pairs, and the board is refilled if no move remains.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class Board : MonoBehaviour
{
	public const string tagDummy = "dummy";
	/// <summary>
	/// Seconds the board must sit idle in PLAYING, with no gadget armed, before Update calls
	/// ShowRandomHint.
	/// </summary>
	public int hintDelay = 5;
	/// <summary>
	/// Column count. Every piece sits at an integer local position (Column, Row), so a rounded
	/// local x is also the map's x index.
	/// </summary>
	public int boardSizeX;
	public int boardSizeY;


	/// <summary>
	/// Layer indexes into the first dimension of boardItemsMapPosition. The jewel layer also
	/// receives borders, rocks and gadgets from AddExistingCells, so code tells occupants apart by
	/// tag.
	/// </summary>
	public const int jewels = 0;
	public const int goldenCells = 1;
	public const int backgroundCells = 2;
	/// <summary>
	/// Layer that ResetJewels fills with one blick instance per cell. Blicking reads the top-left
	/// one.
	/// </summary>
	public const int blickCells = 3;
	public const string tagBackground = "background";
	public const string tagJewel = "jewel";
	public const string tagBorder = "border";
	public const string tagRock = "rock";
	public const string tagGadget = "gadget";

	/// <summary>
	/// A pending swap. A is the cell first pressed and B is the cell under the pointer afterwards.
	/// Coordinates of -1 mean unset.
	/// </summary>
	struct theSwap
	{
		//Check for swap valid
		public int jewelAx;
		public int jewelAy;
		public int jewelBx;
		public int jewelBy;

		//Check for swap back
		public bool twiceClick;

		public bool isActive;
		/// <summary>
		/// Sets both ends to -1 so that IsLegalSwap rejects the swap until a real B has been
		/// recorded.
		/// </summary>
		public void Init()
		{
			jewelAx = jewelAy = -1;
			jewelBx = jewelBy = -1;
			isActive = false;
			twiceClick = false;
		}
	}

	/// <summary>
	/// Reset holds RESETING while the board is built, and Update does nothing in that state or in
	/// GAMEOVER. Update then switches between PLAYING and SWAPPING, following swapping.isActive.
	/// </summary>
	public enum BState
	{
		PLAYING,
		DROP_JEWELS,
		SWAPPING,
		GAMEOVER,
		RESETING
	}

	public Transform backgroundHolder;
	public Transform borderHolder;
	public Transform goldHolder;
	public Transform jewelsHolder;
	public Transform gadgetHolder;
	public Transform blicksHolder;

	public GameObject jewelItemPref;
	public GameObject blickPref;

	/// <summary>
	/// Static grid of [layer, x, y]. A null entry is an empty slot. Reset allocates it anew with
	/// four layers for the inspector sizes.
	/// </summary>
	public static GameObject[,,] boardItemsMapPosition;
	/// <summary>
	/// Pool of jewel faces handed to Jewel.CreateJewel. Matching never compares these sprites
	/// directly; it compares each jewel's jTexture material mainTexture by reference.
	/// </summary>
	public Sprite[] jSprites;

	/// <summary>
	/// Not a total of moves. It holds the number of runs produced by the first productive swap
	/// HowManyMovesLeft found, so only zero versus non-zero carries meaning.
	/// </summary>
	int movesLeft;
	/// <summary>
	/// Holds pairs of jewel objects where swapping the two makes a match. HowManyMovesLeft rebuilds
	/// it and ShowRandomHint consumes it.
	/// </summary>
	List<GameObject> hintJewels;
	/// <summary>
	/// Seconds spent idle. Update adds to it, and HowManyMovesLeft and ShowRandomHint set it back
	/// to zero.
	/// </summary>
	float hintTimer;
	/// <summary>
	/// The last jewel marked by ShowRandomHint. Its Unity bool conversion tells whether a hint is
	/// currently on screen.
	/// </summary>
	Jewel hint;

	/// <summary>
	/// Holds only the object last pointed at, so OnHover changes highlights only when the pointer
	/// reaches a different object.
	/// </summary>
	List <GameObject> hoverList = new List <GameObject>();
	/// <summary>
	/// Queue filled by MetheroRain and drained one item per MetheorRainRemoveItems step.
	/// </summary>
	List<GameObject> itemsToRemoveList = new List<GameObject>();

	/// <summary>
	/// Update returns at once while this is false. HideJewels writes it.
	/// </summary>
	public bool isActive;
	/// <summary>
	/// Despite its name, this is elapsed play time in seconds. Each active Update frame adds
	/// Time.deltaTime, and Reset sets it to zero.
	/// </summary>
	public float startTime;
	/// <summary>
	/// Time limit in seconds. It is read only when playWithTime is on.
	/// </summary>
	public float levelTime;
	/// <summary>
	/// NeedToDrop clears this, and CheckForCascades sets it again once a chain finds no more runs.
	/// While it is false, new swaps are not started or completed.
	/// </summary>
	bool canSwap;
	/// <summary>
	/// Set when a player swap starts. The next settled frame either keeps or reverses the swap and
	/// then clears this flag. While it is true, RemoveTriplets also counts one-colour runs.
	/// </summary>
	bool validateSwap;

	/// <summary>
	/// Set in the frame that records swap end A and cleared further down in the same Update. It
	/// only stops A from being overwritten in between.
	/// </summary>
	bool mouseLeftDown;

	/// <summary>
	/// Cell last picked by the pointer. A value of -1 means none is picked, which blocks the swap
	/// block in Update.
	/// </summary>
	int mouseClickX = 0;
	int mouseClickY = 0;

	theSwap swapping;
	public static BState theBoardState;
	/// <summary>
	/// Count of pieces still animating. Update returns early while it is above zero. Reset and
	/// PopulateWithNewJewels force it to zero.
	/// </summary>
	public static int CurrentlyMovingJewels;
	/// <summary>
	/// Pieces removed during the current chain. CheckForCascades resets it when the chain ends, and
	/// RemoveTriplets folds it into longestChaine.
	/// </summary>
	public int totalRemovedJewels;
	/// <summary>
	/// Set by NeedToDrop. Update consumes it after delayDrop runs out by calling
	/// CheckForFallingJewels.
	/// </summary>
	bool needToDropJewels;
	bool needToCheckCascades;
	/// <summary>
	/// Runs found in the current chain. ScoreMatch3 uses it, capped at 5, as the score multiplier.
	/// </summary>
	int totalTriplets;

	/// <summary>
	/// Seconds left before a drop may run. Every NeedToDrop adds 0.3, so two calls in one frame
	/// wait 0.6 seconds.
	/// </summary>
	float delayDrop;
	public bool CheckForGadgets;
	public List<Jewel> selectedJewels = new List<Jewel>();

	public LevelController levelController;

	bool start = true;

	/// <summary>
	/// Selects the gadget branch in Update: 0 takes one piece, 2 recolours a 3x3 area, 3 clears a
	/// 3x3 area, 4 clears a row or a column, and 5 clears one colour.
	/// </summary>
	public int gadget = 0;
	/// <summary>
	/// While this is true, Update routes the pointer to gadget previews, OnHover does nothing, and
	/// the hint timer is paused.
	/// </summary>
	bool useGadget = false;
	/// <summary>
	/// Objects shown in the current gadget preview. For gadget 2, tempBoardItemsSpritesList keeps
	/// each object's original texture at the same index so the preview can be undone.
	/// </summary>
	List<GameObject> tempBoardItemsList;
	List<Texture> tempBoardItemsSpritesList;

	/// <summary>
	/// Score earned on this board. RemoveTriplets adds MainGameController's score to it when it
	/// reports the total.
	/// </summary>
	public int score  = 0;
	public int bestCombo = 0;
	public int longestChaine = 0;

	/// <summary>
	/// Tracks consecutive runs of the same texture during swap validation, reported through trophy
	/// check 3.
	/// </summary>
	int oneColorCounter;
	Texture oneColorTexture;

	void OnDestroy()
	{
	}

	/// <summary>
	/// The order matters. Holders must be found before Reset reads them, and Reset must fill the
	/// blick layer before Blicking reaches into it.
	/// </summary>
	void Awake ()
	{
		// Clears the static map held on PuzzleBoard before this board allocates its own.
		PuzzleBoard.boardItemsMapPosition = null;
		GetHolders ();
		Reset ();
		FixBoardPosition ();
		StartCoroutine (Blicking (10));
	}

	/// <summary>
	/// Binds holders by exact child name. A child that is absent or named differently leaves the
	/// field as it was.
	/// </summary>
	private void GetHolders()
	{
		for(int i = 0; i < transform.childCount; i++)
		{
			switch(transform.GetChild(i).name)
			{
			case "Background": backgroundHolder = transform.GetChild(i);
				break;
			case "Borders": borderHolder = transform.GetChild(i);
				break;
			case "Gold": goldHolder = transform.GetChild(i);
				break;
			case "Jewels": jewelsHolder = transform.GetChild(i);
				break;
			case "Gadgets": gadgetHolder = transform.GetChild(i);
				break;
			case "Blicks": blicksHolder = transform.GetChild(i);
				break;
			}
		}
	}

	private static Dictionary<string, int> br;

	/// <summary>
	/// Rebuilds all board state. It holds the RESETING state until a filled board with at least one
	/// possible move exists.
	/// </summary>
	private void Reset()
	{
		if (MainGameController.Instance.playWithTime)
			levelTime = UserProfiles.GetLevelTime ();
		mouseClickX = 0;
		mouseClickY = 0;
		startTime = 0;
		bestCombo = 0;
		needToDropJewels = false;
		needToCheckCascades = false;
		canSwap = true;
		useGadget = false;
		theBoardState = BState.RESETING;
		CurrentlyMovingJewels = 0;
		totalTriplets = 0;
		delayDrop = 0;

		// Layer count 4 covers jewels, gold, background and blicks. A placed child whose rounded
		// position lies outside these sizes would index out of range in AddExistingCells.
		boardItemsMapPosition = new GameObject[4, boardSizeX, boardSizeY]; 
		blickPref = Resources.Load ("Prefabs/Match3/Cell_blick") as GameObject;

		tempBoardItemsList = new List<GameObject>();
		tempBoardItemsSpritesList = new List<Texture>();

		levelController = GameObject.Find("LevelController").GetComponent<LevelController>();

		// Placed children must enter the map first, because ResetJewels only fills slots that have
		// a background and no non-jewel occupant.
		AddExistingCells ();

		// The whole fill is rerolled until HowManyMovesLeft reports a swap that makes a match.
		do 
		{
			ResetJewels ();
			movesLeft = HowManyMovesLeft ();
		}     
		while (movesLeft == 0);

		theBoardState = BState.PLAYING;

	}
	/// <summary>
	/// Sets every jewel-tagged piece active or inactive. It sets isActive to the same value and
	/// calls Update once per jewel. Showing sets isActive before activating the piece; hiding
	/// deactivates the piece first.
	/// </summary>
	public void HideJewels(bool hide)
	{
		for (int Row = 0; Row < boardSizeY; Row++) 
		{
			for (int Column = 0; Column < boardSizeX; Column++) 
			{
				if (boardItemsMapPosition [jewels, Column, Row] != null) 
				{
					if (boardItemsMapPosition [jewels, Column, Row].tag == tagJewel) 
					{
						if (hide != true)
						{
							isActive = hide;
							Update();
							boardItemsMapPosition [jewels, Column, Row].SetActive (hide);
						}
						else

						{
							boardItemsMapPosition [jewels, Column, Row].SetActive (hide);
							isActive = hide;
							Update();
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// The first pass destroys NORMAL jewels and empties their slots. Jewels in any other state
	/// stay in place and are later reused with a new sprite. The second pass adds missing blicks
	/// and fills slots.
	/// </summary>
	private void ResetJewels()
	{
		for (int Row = 0; Row < boardSizeY; Row++) 
		{
			for (int Column = 0; Column < boardSizeX; Column++) 
			{
				if (boardItemsMapPosition [jewels, Column, Row] != null) 
				{
					if (boardItemsMapPosition [jewels, Column, Row].tag == tagJewel) 
						if (boardItemsMapPosition [jewels, Column, Row].GetComponent<Jewel> ().state == Jewel.JState.NORMAL) 
						{
							Destroy (boardItemsMapPosition [jewels, Column, Row]);
							boardItemsMapPosition [jewels, Column, Row] = null;
						}
				}
			}
		}

		for(int Row = 0; Row < boardSizeY; Row++)
		{
			for(int Column = 0; Column < boardSizeX; Column++)
			{
				if (boardItemsMapPosition [blickCells, Column, Row] == null)
				{
					GameObject blick = Instantiate (blickPref, Vector3.zero, Quaternion.identity) as GameObject;
					boardItemsMapPosition [blickCells, Column, Row] = blick;
					blick.transform.parent = blicksHolder;
					blick.transform.localPosition = new Vector3 (Column, Row, -3);
				}

				// Fills only cells that have a background and whose jewel slot is empty or holds a
				// jewel. Borders, rocks and gadgets keep their slots.
				if (boardItemsMapPosition [backgroundCells, Column, Row] != null && (boardItemsMapPosition[jewels, Column, Row] == null || boardItemsMapPosition[jewels, Column, Row].tag == tagJewel)) 
				{
					Sprite jPicked;

					if (boardItemsMapPosition[jewels, Column, Row] != null && boardItemsMapPosition[jewels, Column, Row].tag == tagJewel)
					{
						jPicked = jSprites [UnityEngine.Random.Range (0, jSprites.Length)];
						boardItemsMapPosition [jewels, Column, Row].GetComponent<Jewel> ().CreateJewel(jPicked);
					}

					else 
					{
						GameObject jewelItem = Instantiate (jewelItemPref, Vector3.zero, Quaternion.identity) as GameObject;
						jewelItem.transform.parent = jewelsHolder;
						jewelItem.transform.localPosition = new Vector2 (Column, Row);
						boardItemsMapPosition [jewels, Column, Row] = jewelItem;
						jPicked = jSprites [UnityEngine.Random.Range (0, jSprites.Length)];
						boardItemsMapPosition [jewels, Column, Row].GetComponent<Jewel> ().CreateJewel (jPicked);
					}

					List<Sprite> jSpritesList = new List<Sprite>();
					foreach (var spr in jSprites)
					{
						jSpritesList.Add(spr);
					}

					// Because CountMatch3 scans the whole board, each sprite is kept only if the
					// board so far still has no run. For example, with 5 sprites, if the first
					// pick makes a run, it is removed and the next pick comes from the remaining
					// 4.
					while(true)
					{
							if (CountMatch3 () == 0) {
							break;
							}

						jSpritesList.Remove(jPicked);
						jPicked = jSpritesList[UnityEngine.Random.Range (0, jSpritesList.Count)];
						boardItemsMapPosition [jewels, Column, Row].GetComponent<Jewel> ().CreateJewel (jPicked);
					}
				}
			}
		}
	}

	/// <summary>
	/// Counts run overlap and not runs. Each new pair that extends a run to three or more adds one,
	/// so a row of A A A A adds 1 at the third jewel and 1 at the fourth, giving 2. An empty slot
	/// or a non-jewel resets the counter.
	/// </summary>
	private int CountMatch3()
	{
		int match3 = 0;

		for (int Row = 0; Row < boardSizeY; Row++) 
		{
			int rowCounter = 1;

			for (int Column = 0; Column < boardSizeX; Column++) 
			{
				// The last column has no right neighbour, so it only ends runs and never starts a
				// comparison.
				if (IsInBoardRange (Column + 1, Row)) 
				{
					if (boardItemsMapPosition[jewels, Column, Row] == null || boardItemsMapPosition[jewels, Column + 1, Row] == null ||
						boardItemsMapPosition[jewels, Column, Row].tag != tagJewel || boardItemsMapPosition[jewels, Column + 1, Row].tag != tagJewel) 
					{
						rowCounter = 1;
						continue;
					}

					Jewel jewelColor1 = boardItemsMapPosition[jewels, Column, Row].GetComponent<Jewel>();
					Jewel jewelColor2 = boardItemsMapPosition[jewels, Column + 1, Row].GetComponent<Jewel>();

					// A pair with a missing texture is skipped without resetting the counter.
					if (jewelColor1.jTexture.material.mainTexture == null || jewelColor2.jTexture.material.mainTexture == null) 
					{
						continue;
					}
					if (jewelColor1.jTexture.material.mainTexture == jewelColor2.jTexture.material.mainTexture) 
					{
						rowCounter++;

						if (rowCounter >= 3)
						{
							match3++;
						}
					} 
					else 
					{
						rowCounter = 1;
					}
				}
			}
		}

		for (int Column = 0; Column < boardSizeX; Column++) 
		{
			int columnCounter = 1;

			for (int Row = 0; Row < boardSizeY; Row++) 
			{
				if (IsInBoardRange (Column, Row + 1)) 
				{
					if (boardItemsMapPosition[jewels, Column, Row] == null || boardItemsMapPosition[jewels, Column, Row + 1] == null ||
						boardItemsMapPosition[jewels, Column, Row].tag != tagJewel || boardItemsMapPosition[jewels, Column, Row + 1].tag != tagJewel) 
					{
						columnCounter = 1;
						continue;
					}

						Jewel jewelColor1 = boardItemsMapPosition[jewels, Column, Row].GetComponent<Jewel>();
						Jewel jewelColor2 = boardItemsMapPosition[jewels, Column, Row + 1].GetComponent<Jewel>();

						if (jewelColor1.jTexture.material.mainTexture == null || jewelColor2.jTexture.material.mainTexture == null) 
						{
							continue;
						}
						if (jewelColor1.jTexture.material.mainTexture == jewelColor2.jTexture.material.mainTexture) 
						{
							columnCounter++;

							if (columnCounter >= 3) 
							{
								match3++;
							}
						} 
						else 
						{
							columnCounter = 1;
						}
				}
			}
		}
		return match3;
	}


	/// <summary>
	/// Clears old hint flags. Then, for each NORMAL jewel, it tries exchanging it with its right
	/// neighbour and then with the neighbour above. Each trial swaps both the array slots and the
	/// local positions, counts runs, and undoes everything before moving on.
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
		int possibleMoves = 0;
		hintTimer = 0;
		for (int Row = 0; Row < boardSizeY; Row++) 
		{
			for (int Column = 0; Column < boardSizeX; Column++) 
			{
				// Once possibleMoves is above zero, every later column loop exits at its first
				// check, so the scan effectively stops at the first productive swap.
				if (possibleMoves > 0)
				{
					break;
				}

				if (boardItemsMapPosition[jewels, Column, Row] == null || boardItemsMapPosition[jewels, Column, Row].tag != tagJewel
					|| boardItemsMapPosition[jewels, Column, Row].GetComponent<Jewel>().state != Jewel.JState.NORMAL)
				{
					continue;
				}

				if (IsInBoardRange (Column + 1, Row)) 
				{
					if (boardItemsMapPosition [jewels, Column + 1, Row] != null && boardItemsMapPosition [jewels, Column + 1, Row].tag == tagJewel
						&& boardItemsMapPosition [jewels, Column + 1, Row].GetComponent<Jewel> ().state == Jewel.JState.NORMAL) 
					{
						// The array slots are swapped first, so after this block the jewel at
						// (Column, Row) is the former right neighbour. CountMatch3 reads only the
						// array, and positions are exchanged only to keep the trial consistent
						// until the undo below.
						GameObject tempGO = boardItemsMapPosition [jewels, Column, Row];
						boardItemsMapPosition [jewels, Column, Row] = boardItemsMapPosition [jewels, Column + 1, Row];
						boardItemsMapPosition [jewels, Column + 1, Row] = tempGO;
						Vector3 tempPos = boardItemsMapPosition [jewels, Column, Row].transform.localPosition;
						boardItemsMapPosition [jewels, Column, Row].transform.localPosition = boardItemsMapPosition [jewels, Column + 1, Row].transform.localPosition;
						boardItemsMapPosition [jewels, Column + 1, Row].transform.localPosition = tempPos;
						int matchThree = CountMatch3 ();
						if (matchThree > 0) 
						{
							GameObject attemptingJewel = boardItemsMapPosition [jewels, Column, Row];
							// Emptying one slot and recounting shows whether that jewel belongs to
							// a new run. If the count drops, the pair is stored with this jewel
							// first, unless it is already listed.
							boardItemsMapPosition [jewels, Column, Row] = null;	
							if (matchThree > CountMatch3 () && !hintJewels.Contains (attemptingJewel))
								{
									hintJewels.Add (attemptingJewel);
									hintJewels.Add (boardItemsMapPosition [jewels, Column + 1, Row]);
								}
							boardItemsMapPosition [jewels, Column, Row] = attemptingJewel;

							// The same test is repeated for the other jewel of the pair.
							attemptingJewel = boardItemsMapPosition [jewels, Column + 1, Row];
							boardItemsMapPosition [jewels, Column + 1, Row] = null;
							if (matchThree > CountMatch3 () && !hintJewels.Contains (attemptingJewel))
							{
								hintJewels.Add (attemptingJewel);
								hintJewels.Add (boardItemsMapPosition [jewels, Column, Row]);
							}

							boardItemsMapPosition [jewels, Column + 1, Row] = attemptingJewel;
						}

						possibleMoves += matchThree;

						// Undo in reverse order: positions first, using tempPos, which held the
						// right neighbour's original position, and then the array slots.
						boardItemsMapPosition [jewels, Column + 1, Row].transform.localPosition = boardItemsMapPosition [jewels, Column, Row].transform.localPosition;
						boardItemsMapPosition [jewels, Column, Row].transform.localPosition = tempPos;

						boardItemsMapPosition [jewels, Column + 1, Row] = boardItemsMapPosition [jewels, Column, Row];
						boardItemsMapPosition [jewels, Column, Row] = tempGO;
					}
				}

				if (possibleMoves > 0)
				{
					break;
				}


				// The vertical trial mirrors the horizontal one, using the neighbour above.
				if (IsInBoardRange (Column, Row + 1)) 
				{
					if (boardItemsMapPosition [jewels, Column, Row + 1] != null && boardItemsMapPosition [jewels, Column, Row + 1].tag == tagJewel
						&& boardItemsMapPosition [jewels, Column, Row + 1].GetComponent<Jewel> ().state == Jewel.JState.NORMAL) 
					{
						GameObject tempGO = boardItemsMapPosition [jewels, Column, Row];
						boardItemsMapPosition [jewels, Column, Row] = boardItemsMapPosition [jewels, Column, Row + 1];
						boardItemsMapPosition [jewels, Column, Row + 1] = tempGO;
						Vector3 tempPos = boardItemsMapPosition [jewels, Column, Row].transform.localPosition;
						boardItemsMapPosition [jewels, Column, Row].transform.localPosition = boardItemsMapPosition [jewels, Column, Row + 1].transform.localPosition;
						boardItemsMapPosition [jewels, Column, Row + 1].transform.localPosition = tempPos;
						int matchThree = CountMatch3 ();
						if (matchThree > 0) 
						{
							GameObject attemptingJewel = boardItemsMapPosition [jewels, Column, Row];
							boardItemsMapPosition [jewels, Column, Row] = null;
							if (matchThree > CountMatch3 () && !hintJewels.Contains (attemptingJewel))
							{
								hintJewels.Add (attemptingJewel);
								hintJewels.Add (boardItemsMapPosition [jewels, Column, Row + 1]);
							}

							boardItemsMapPosition [jewels, Column, Row] = attemptingJewel;

							attemptingJewel = boardItemsMapPosition [jewels, Column, Row + 1];
							boardItemsMapPosition [jewels, Column, Row + 1] = null;

							if (matchThree > CountMatch3 () && !hintJewels.Contains (attemptingJewel))
							{
								hintJewels.Add (attemptingJewel);
								hintJewels.Add (boardItemsMapPosition [jewels, Column, Row]);
							}

							boardItemsMapPosition [jewels, Column, Row + 1] = attemptingJewel;
						}

						possibleMoves += matchThree;

						boardItemsMapPosition [jewels, Column, Row + 1].transform.localPosition = boardItemsMapPosition [jewels, Column, Row].transform.localPosition;
						boardItemsMapPosition [jewels, Column, Row].transform.localPosition = tempPos;

						boardItemsMapPosition [jewels, Column, Row + 1] = boardItemsMapPosition [jewels, Column, Row];
						boardItemsMapPosition [jewels, Column, Row] = tempGO;
					}
				}
			}
		}
		return possibleMoves;
	}

	/// <summary>
	/// Despite its name, picks nothing at random. It sets showHint on every jewel in hintJewels and
	/// leaves hint pointing at the last one.
	/// </summary>
	public void ShowRandomHint()
	{
		// With fewer than two entries, no pair is stored, so it rescans the board and calls itself
		// again.
		if (hintJewels.Count < 2)
		{
			foreach (var hintJewel in hintJewels)
			{
				if (hintJewel != null) 
				{
					hintJewel.gameObject.GetComponent<Jewel>().showHint = false;
				}
			}
			hint = null;
			HowManyMovesLeft ();
			ShowRandomHint ();
			return;
		}

		// A hint already on screen only restarts the idle timer.
		if (hint)
		{
			hintTimer = 0;
			return;
		}

		if(!hint)
		{
			// Unity reports destroyed objects as null. If any listed jewel is gone, all flags are
			// cleared and the list is rebuilt before retrying.
			foreach (var hintJewel in hintJewels)
			{
				if (hintJewel == null) 
				{
					foreach (var jewel in hintJewels)
					{
						if (jewel != null) 
						{
							jewel.gameObject.GetComponent<Jewel>().showHint = false;
						}
					}
					hint = null;
					HowManyMovesLeft ();
					ShowRandomHint ();
					return;
				}

				hint = hintJewel.gameObject.GetComponent<Jewel>();
				hint.showHint = true;
			}
		}
		hintTimer = 0;
	}

	/// <summary>
	/// True when the slot in the given layer is empty.
	/// </summary>
	private bool IsNull(int type, int x, int y)
	{
		return boardItemsMapPosition[type, x, y] == null;
	}

	/// <summary>
	/// Valid cells are 0 to size-1 on each axis. With boardSizeX 8, x may be 0 through 7.
	/// </summary>
	private bool IsInBoardRange(int x, int y)
	{
		return !(x > boardSizeX - 1 || y > boardSizeY - 1 || x < 0 || y < 0);
	}

	/// <summary>
	/// Loads pieces already placed under the five holders into the map, using rounded local
	/// positions. For example, (2.02, 4.97) goes to cell (2, 5).
	/// </summary>
	private void AddExistingCells()
	{
		Transform holder = null;
		for (int i = 0; i <= 4; i++)
		{
			switch(i)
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
					int xpos, ypos;
					xpos = Mathf.RoundToInt(child.localPosition.x);
					ypos = Mathf.RoundToInt(child.localPosition.y);

					// Jewels, gold and background go to their own layers. Borders (i == 3) and
					// gadgets (i == 4) are stored in the jewel layer, so they occupy jewel slots
					// and change filling and falling.
					if (i < 3)
						boardItemsMapPosition[i, xpos, ypos] = child.gameObject;
					else 
						boardItemsMapPosition[jewels, xpos, ypos] = child.gameObject;
				}
			}
		}
	}
	/// <summary>
	/// The subtraction uses integer division. With boardSizeX 7, x is 2.5 - 3 = -0.5; with 8 it is
	/// 2.5 - 4 = -1.5.
	/// </summary>
	private void FixBoardPosition()
	{
		transform.position = new Vector3(2.5f - boardSizeX/2, 1.25f - boardSizeY/2, 3.5f);
	}

	/// <summary>
	/// Called each frame by Unity. HideJewels also calls it directly.
	/// </summary>
	void Update()
	{
		// These gates stop all work while the board is being built, after game over, while
		// inactive, or while any piece is still moving.
		if (theBoardState == BState.RESETING)
			return;

		if (theBoardState == BState.GAMEOVER) 
		{
			return;
		}
		if (!isActive)
			return;
		
		if (CurrentlyMovingJewels > 0)
			return;

		OnHover();
		
		// While the drop delay runs, only hovering is processed, and input waits for the board to
		// settle.
		if (delayDrop > 0)
		{
			delayDrop -= Time.deltaTime;
			return;
		}

		if (CurrentlyMovingJewels > 0) 
		{
			theBoardState = BState.DROP_JEWELS;
		}

		else {
			// Removes gadgets that have landed before any cascade check, and schedules a drop if
			// one was removed.
			CheckForFallingGadgets ();

			// Set by CheckForFallingJewels, so this runs on the first settled frame after a
			// refill.
			if (needToCheckCascades) 
			{
				CheckForCascades ();
				needToCheckCascades = false;
			}

			// Resolves the player's swap. With no run, calling SwapJewels with the same
			// coordinates exchanges the two slots again and sends each jewel back. Otherwise the
			// runs are removed.
			if (validateSwap) 
			{
				int match3 = CountMatch3 ();
				if (match3 == 0)
					SwapJewels (swapping);
				else
					RemoveTriplets ();
				validateSwap = false;
			}
			if (swapping.isActive) {
				theBoardState = BState.SWAPPING;
			} else if (theBoardState != BState.GAMEOVER) {
				theBoardState = BState.PLAYING;
			}
		}

		// Level is won when the gold holder has no children left and nothing is pending. Trophy
		// checks 5 and 0 run first; only if both return false does a notification appear, with
		// special text on the last level of the last chapter.
		if (goldHolder.childCount == 0 && CurrentlyMovingJewels == 0 && needToCheckCascades == false && needToDropJewels == false) 
		{
			theBoardState = BState.GAMEOVER;

			// Convert.ToInt32 rounds a float to the nearest integer and sends halves to even, so
			// 12.5 seconds passes 12.
			if(!levelController.TrophyChecker (new TrophyCheck (5, Convert.ToInt32 (startTime))) && !levelController.TrophyChecker (new TrophyCheck (0, 0)))
			{												 
				if((levelController.chaptersBoards.Length == levelController.chapter + 1)  										
					&& levelController.chaptersBoards[levelController.chapter].boards.Length == levelController.level + 1)			
					levelController.ShowNotification (Texts.YouHaveFoundYourLostTreasures);	
				else 																		
					levelController.ShowNotification (Texts.LevelComplete);					
			}																				
																										
		}																				
		
		// The hint timer advances only while the board is idle and no gadget is armed. It then
		// fires ShowRandomHint together with sound effect 6.
		bool idle = theBoardState == BState.PLAYING;

		if (idle && !useGadget) 
		{
			hintTimer += Time.deltaTime;
			if (hintTimer >= hintDelay)
			{
				ShowRandomHint ();
				MainGameController.Instance.soundController.PlayEffect (6);
			}
		}

		if (MainGameController.Instance.playWithTime) 
		{
			
			startTime += Time.deltaTime;
			// The bar shows the remaining fraction. With levelTime 60 and startTime 45, that is 15
			// / 60 = 0.25.
			levelController.timeBar.fillAmount = 1/levelTime * (levelTime - startTime);

			// Effect 16 is requested on every frame during the last 15 seconds.
			if (startTime >= levelTime - 15) 
			{
				MainGameController.Instance.soundController.PlayEffect(16, true);
			}

			// Running out of time ends the game only once the board is settled. The text depends
			// on whether this is the last life.
			if (startTime >= levelTime) 
			{
				if (CurrentlyMovingJewels == 0 && needToCheckCascades == false && needToDropJewels == false) 
				{
					theBoardState = BState.GAMEOVER;

					if (LevelController.lives == 1)
						levelController.ShowNotification (Texts.YouLose);
					else
						levelController.ShowNotification (Texts.YouLostOneLife);

					foreach (var hintJewel in hintJewels) 
					{
						if (hintJewel != null) 
						{
							hintJewel.gameObject.GetComponent<Jewel> ().showHint = false;
						}
					}
					hint = null;
				}
			}
		} 

		else 
		{
			startTime += Time.deltaTime;
		}


		if (theBoardState != BState.PLAYING && theBoardState != BState.SWAPPING)
			if (levelController.trophyPanel.activeSelf && CurrentlyMovingJewels != 0)
			{
				return;
			}
				
		// Gadget mode runs an unmasked raycast up to 30 units. It rebuilds the preview only when
		// the pointed cell changes, and a held mouse button applies the gadget.
		if (theBoardState == BState.PLAYING && useGadget && CurrentlyMovingJewels == 0 && !needToDropJewels) 
		{
			Ray gRay = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit gHit;	

			if (Physics.Raycast(gRay, out gHit, 30))
			{
				if (gHit.transform.tag == tagJewel || gHit.transform.tag == tagRock)
				{
					if (mouseClickX != Mathf.RoundToInt(gHit.transform.localPosition.x) ||
						mouseClickY != Mathf.RoundToInt(gHit.transform.localPosition.y))
					{
						// Undoes the previous preview, including texture restores for gadget 2,
						// before building a new one.
						ClearTempBoardItemsLists();

						mouseClickX = Mathf.RoundToInt(gHit.transform.localPosition.x);
						mouseClickY = Mathf.RoundToInt(gHit.transform.localPosition.y);

						switch(gadget)
						{
						// Gadget 0 previews a single jewel, or a rock dimmed to 70 percent alpha.
						case 0: if (gHit.transform.tag == tagJewel)
							{	
								boardItemsMapPosition[jewels, mouseClickX, mouseClickY].GetComponent<Jewel>().BonusSelection(true);
							}
							else if (gHit.transform.tag == tagRock)
							{
								boardItemsMapPosition[jewels, mouseClickX, mouseClickY].GetComponent<Rock>().rTexture.color = new Color(1, 1, 1, 0.7f);
							}
								tempBoardItemsList.Add(boardItemsMapPosition[jewels, mouseClickX, mouseClickY]);
								break;
						//Colorizes the adjacent jewels in the color of the selected jewel.
						case 2: 
							if (boardItemsMapPosition[jewels, mouseClickX, mouseClickY].tag == tagJewel && 
								boardItemsMapPosition[jewels, mouseClickX, mouseClickY].GetComponent<Jewel>().state == Jewel.JState.NORMAL)
							{
								// In this loop Row walks x and Column walks y, matching the map's
								// [layer, x, y] order. The clicked cell is included.
								for (int Row = mouseClickX - 1; Row <= mouseClickX + 1; Row++)
								{
									for (int Column = mouseClickY - 1; Column <= mouseClickY + 1; Column++)
									{
											if (IsInBoardRange(Row, Column) && !IsNull(jewels, Row, Column) && boardItemsMapPosition[jewels, Row, Column].tag == tagJewel &&
												boardItemsMapPosition[jewels, Row, Column].GetComponent<Jewel>().state == Jewel.JState.NORMAL)
											{ 
												// The original texture is saved before it is
												// overwritten, at the same index as the object added
												// below.
												tempBoardItemsSpritesList.Add(boardItemsMapPosition[jewels, Row, Column].GetComponent<Jewel>().jTexture.material.mainTexture);
												boardItemsMapPosition[jewels, Row, Column].GetComponent<Jewel>().jTexture.material.mainTexture = boardItemsMapPosition[jewels, mouseClickX, mouseClickY].GetComponent<Jewel>().jTexture.material.mainTexture;
												boardItemsMapPosition[jewels, Row, Column].GetComponent<Jewel>().BonusSelection(true);
												tempBoardItemsList.Add(boardItemsMapPosition[jewels, Row, Column]);
											}
									}						
								}
							}
							break;
						//Clears a 3x3 area at the position of the mouse click. 
						case 3: 
							// Gadget 3 covers the 3x3 block centred on the click, clipped at the
							// board edges.
							for (int Row = mouseClickX - 1; Row <= mouseClickX + 1; Row++)
							{
								for (int Column = mouseClickY - 1; Column <= mouseClickY + 1; Column++)
								{
									if (IsInBoardRange(Row, Column) && boardItemsMapPosition[jewels, Row, Column].tag == tagJewel)
									{ 
											boardItemsMapPosition[jewels, Row, Column].GetComponent<Jewel>().BonusSelection(true);
											tempBoardItemsList.Add(boardItemsMapPosition[jewels,Row, Column]);
									}
									else if (IsInBoardRange(Row, Column) && boardItemsMapPosition[jewels, Row, Column].tag == tagRock)
									{
											boardItemsMapPosition[jewels, Row, Column].GetComponent<Rock>().rTexture.color = new Color(1, 1, 1, 0.7f);
											tempBoardItemsList.Add(boardItemsMapPosition[jewels, Row, Column]);
									}
								}
							}
							break;
						//Removes an entire row or column, as short by the click. 
						case 4: 
							// Chooses row or column by where the ray hit the piece. A larger
							// horizontal offset from the piece's centre selects the row, and a
							// larger vertical one selects the column. For example, 0.4 right and
							// 0.1 up selects the row. Equal offsets select nothing.
							if (Mathf.Abs(gHit.point.x - gHit.transform.position.x) > Mathf.Abs(gHit.point.y - gHit.transform.position.y))
							{
								for (int Row = 0; Row < boardSizeX; Row++)
								{
										if (IsInBoardRange(Row, mouseClickY) && boardItemsMapPosition[jewels, Row, mouseClickY].tag == tagJewel) 
									{ 
											boardItemsMapPosition[jewels, Row, mouseClickY].GetComponent<Jewel>().BonusSelection(true);
											tempBoardItemsList.Add(boardItemsMapPosition[jewels, Row, mouseClickY]);
										}
										else if (IsInBoardRange(Row, mouseClickY) && boardItemsMapPosition[jewels, Row, mouseClickY].tag == tagRock)
										{
											boardItemsMapPosition[jewels, Row, mouseClickY].GetComponent<Rock>().rTexture.color = new Color(1, 1, 1, 0.7f);
											tempBoardItemsList.Add(boardItemsMapPosition[jewels, Row, mouseClickY]);
										}
								}
							} 
							else if (Mathf.Abs(gHit.point.x - gHit.transform.position.x) < Mathf.Abs(gHit.point.y - gHit.transform.position.y))
							{
								for (int Column = 0; Column < boardSizeY; Column++)
								{
										if (IsInBoardRange(mouseClickX, Column) && boardItemsMapPosition[jewels, mouseClickX, Column].tag == tagJewel) 
									{ 
											boardItemsMapPosition[jewels, mouseClickX, Column].GetComponent<Jewel>().BonusSelection(true);
											tempBoardItemsList.Add(boardItemsMapPosition[jewels, mouseClickX, Column]);
										}
										else if (IsInBoardRange(mouseClickX, Column) && boardItemsMapPosition[jewels, mouseClickX, Column].tag == tagRock)
										{
											boardItemsMapPosition[jewels, mouseClickX, Column].GetComponent<Rock>().rTexture.color = new Color(1, 1, 1, 0.7f);
											tempBoardItemsList.Add(boardItemsMapPosition[jewels, mouseClickX, Column]);
										}
								}
							}
							break;
							//Clears all jewels of same color as the selected jewel. 
						case 5:
							// Gadget 5 selects every jewel whose texture is the same object as the
							// clicked jewel's texture.
							if (gHit.transform.tag == tagJewel) 
							{
								for (int Row = 0; Row < boardSizeX; Row++)
								{
									for (int Column = 0; Column < boardSizeY; Column++)
									{
										if (IsInBoardRange(Row, Column) && !IsNull(jewels, Row, Column) && boardItemsMapPosition[jewels, Row, Column].tag == tagJewel &&
											gHit.transform.GetComponent<Jewel>().jTexture.material.mainTexture == boardItemsMapPosition[jewels, Row, Column].GetComponent<Jewel>().jTexture.material.mainTexture)
										{
											boardItemsMapPosition[jewels, Row, Column].GetComponent<Jewel>().BonusSelection(true);
											tempBoardItemsList.Add(boardItemsMapPosition[jewels, Row, Column]);
										}
									}
								}
							}
							break;
						}
					}

					// Applies the gadget. Gadgets 0, 3, 4 and 5 remove each previewed jewel
					// through RemoveJewelAt or kill each rock, and then schedule a drop.
					if (Input.GetMouseButton(0))
					{

						if (gadget == 0 || gadget == 3 || gadget == 4 || gadget == 5)
						{
							switch (gadget)
							{
							case 0: MainGameController.Instance.soundController.PlayEffect(11);
								break;
							case 3: MainGameController.Instance.soundController.PlayEffect(13);
								break;
							case 4: MainGameController.Instance.soundController.PlayEffect(14);
								break;
							case 5: MainGameController.Instance.soundController.PlayEffect(17);
								break;
							}

							foreach(GameObject gObject in tempBoardItemsList)
							{		
								if (gObject.tag == tagJewel)
								{
									RemoveJewelAt(Mathf.RoundToInt(gObject.transform.localPosition.x), Mathf.RoundToInt(gObject.transform.localPosition.y));
								}
								else if (gObject.tag == tagRock)
								{
									gObject.GetComponent<Rock>().Die();
								}
							}
							tempBoardItemsList.Clear();
							NeedToDrop();
						}
						else if (gadget == 2 && tempBoardItemsList.Count > 0)
						{							
							// The recoloured jewels are matched while still recoloured.
							// ClearTempBoardItemsLists then writes each listed object's saved
							// texture back.
							RemoveTriplets();
							ClearTempBoardItemsLists();
							MainGameController.Instance.soundController.PlayEffect(12);
						}
						// After any click, gadget mode ends and the use is reported to
						// levelController, whether or not anything was selected.
						ClearTempBoardItemsLists();
						levelController.UpdateActiveBonusesData(gadget);
						levelController.activeBonus = false;
						useGadget = false;
					}
				}
				else
				{
					// Clicking something other than a jewel or rock cancels the armed gadget and
					// restores cursor 5. Merely pointing elsewhere only drops the preview.
					if (Input.GetMouseButton(0))
					{
						ClearTempBoardItemsLists();
						levelController.ChangeCursor(5);
						levelController.activeBonus = false;
						useGadget = false;
						mouseClickY = -1;
						mouseClickX = -1;
					}
					else
					{
						ClearTempBoardItemsLists();
						
						mouseClickY = -1;
						mouseClickX = -1;
					}
				}
			}
			else 
			{
				if (Input.GetMouseButton(0))
				{
					ClearTempBoardItemsLists();
					levelController.ChangeCursor(5);
					levelController.activeBonus = false;
					useGadget = false;
					mouseClickY = -1;
					mouseClickX = -1;
				}
				else
				{
					ClearTempBoardItemsLists();
					
					mouseClickY = -1;
					mouseClickX = -1;
				}
			}
		}

		// Normal picking raycasts against layer 8 only, since 1 << 8 is mask 256.
		if (Input.GetMouseButton(0) && CurrentlyMovingJewels == 0 && !needToDropJewels) 
		{
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);          	
			RaycastHit hit;
			LayerMask mousePickMask = 1 << 8;             

			if (Physics.Raycast (ray, out hit, 30, mousePickMask))  				
			{
				if (hit.transform.tag == tagJewel && hit.transform.GetComponent<Jewel>().state == Jewel.JState.NORMAL)
				{	
					mouseClickX = Mathf.RoundToInt(hit.transform.localPosition.x);
					mouseClickY = Mathf.RoundToInt(hit.transform.localPosition.y);

					// At most two jewels are highlighted as picked. A click on anything else
					// clears them and unsets the picked cell.
					if (!selectedJewels.Contains(hit.transform.GetComponent<Jewel>()) && selectedJewels.Count < 2) 
					{
						hit.transform.GetComponent<Jewel>().Pick(true);
						selectedJewels.Add(hit.transform.GetComponent<Jewel>());
					}
				}
				else
				{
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

		// While twiceClick is set, the picks are dropped and end B follows the picked cell.
		if (swapping.twiceClick && swapping.isActive)
		{
			ClearSelectedJewels();
			swapping.jewelBx = mouseClickX;
			swapping.jewelBy = mouseClickY;
		}

		// In the first frame of a press, A is recorded and the state becomes SWAPPING. On later
		// held frames, the picked cell becomes B.
		if (canSwap && mouseClickX > -1 && Input.GetMouseButton(0) && CurrentlyMovingJewels == 0)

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

				int dx = swapping.jewelAx - swapping.jewelBx;	  
				int dy = swapping.jewelAy - swapping.jewelBy;
				// A B more than one cell from A in either axis cancels the swap.
				if (Mathf.Abs(dx) > 1 || Mathf.Abs(dy) > 1)		 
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


		// Any press clears the visible hint.
		if (canSwap && Input.GetMouseButton(0) && theBoardState != BState.GAMEOVER && CurrentlyMovingJewels == 0)

		{
			mouseLeftDown = false;

			if(hint && hintJewels != null)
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

			if (theBoardState == BState.SWAPPING)
			{
				// B equal to A means the pointer has not left the first cell yet, so nothing
				// happens.
				if (mouseClickX == swapping.jewelAx && mouseClickY == swapping.jewelAy)	
				{
				} else if (!IsLegalSwap()) 
				{
					swapping.isActive = false;
					theBoardState = BState.PLAYING;
					ClearSelectedJewels();
				} else if(!swapping.twiceClick)
				{		
					// The swap animates at once. validateSwap makes the next settled frame keep it
					// if a run forms, or reverse it.
					swapping.isActive = false;							
					SwapJewels(swapping);				
					validateSwap = true;

					ClearSelectedJewels();
				}

				// The click is unset so the next frame must raycast again before B can change.
				mouseClickY = -1;
				mouseClickX = -1;
			}
		}

		// The drop waits for the accumulated delay. CheckForFallingJewels then flags a cascade
		// check.
		if (needToDropJewels && delayDrop <= 0)
		{
			needToDropJewels = false;
			CheckForFallingJewels();
		}
	}
	//Highlights the jewel you are hovering over.
	private void OnHover()
	{
		// Runs only with no gadget armed and the trophy panel hidden.
		if (useGadget == false)
		{
			if (levelController.trophyPanel.activeSelf == false)
			{
				Ray gRay = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit gHit;
				if (Physics.Raycast(gRay, out gHit, 30))
				{
					if (gHit.transform.tag == tagJewel || gHit.transform.tag == tagGadget)
					{
						// Unhighlights the previous object before highlighting the new one. Gadget
						// objects are remembered but not highlighted.
						if (!hoverList.Contains(gHit.transform.gameObject))
						{
							if (hoverList.Count > 0)
							{
								foreach (GameObject gObject in hoverList)
								{
									if (gObject != null && gObject.tag == tagJewel)
										gObject.GetComponent<Jewel>().Hover(false);
								}
							}

							if (gHit.transform.tag == tagJewel)
							{
								gHit.transform.GetComponent<Jewel>().Hover(true);
							}

							hoverList.Clear();
							hoverList.Add(gHit.transform.gameObject);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Arms gadget mode so hints and hover pause. Each jewel or rock has a 50 percent chance to be
	/// queued, because Random.Range(0, 2) with ints returns 0 or 1.
	/// </summary>
	public void MetheroRain()
	{
		bool[,] itemsToRemove = new bool[boardSizeX, boardSizeY];
		useGadget = true;
		for (int Column = 0; Column < boardSizeX; Column++)
		{
			for (int Row = 0; Row < boardSizeY; Row++)
			{
				if (IsInBoardRange(Column, Row))
				{
					if (boardItemsMapPosition[jewels, Column, Row] != null && (boardItemsMapPosition[jewels, Column, Row].tag == tagJewel || boardItemsMapPosition[jewels, Column, Row].tag == tagRock))
					{
						if (UnityEngine.Random.Range(0, 2) == 0)
						{
							itemsToRemove[Column, Row] = true;
							continue;
						}
					}
				}
				itemsToRemove[Column, Row] = false;
			}
		}

		for (int Column = 0; Column < boardSizeX; Column++)
		{
			for (int Row = 0; Row < boardSizeY; Row++)
			{
				if (itemsToRemove[Column, Row])
				{
					itemsToRemoveList.Add(boardItemsMapPosition[jewels, Column, Row]);
				}
			}
		}

		// The first queued item starts a chain of coroutines, each of which removes one item.
		StartCoroutine(MetheorRainRemoveItems(itemsToRemoveList[0]));
	}

	/// <summary>
	/// Every 0.1 seconds, spawns a meteor aimed at one queued object and removes that object from
	/// the queue.
	/// </summary>
	IEnumerator MetheorRainRemoveItems(GameObject obj)
	{
		yield return new WaitForSeconds(0.1f);

		// The meteor starts 15 units right of the target and 15 above the board's origin.
		GameObject metheor = Instantiate(Resources.Load("LevelEffects/Prefabs/Metheor"), new Vector3(obj.transform.position.x + 15, transform.position.y + 15, -1), Quaternion.Euler(-45, 90, 0)) as GameObject;
		metheor.GetComponent<Metheor>().Move(obj);
		itemsToRemoveList.Remove(obj);

		if (itemsToRemoveList.Count > 0)
		{
			// The int upper bound is exclusive, so with three items queued the next index is 0 or
			// 1.
			StartCoroutine(MetheorRainRemoveItems(itemsToRemoveList[UnityEngine.Random.Range(0, itemsToRemoveList.Count - 1)]));
		}
		else
		{
			// After the last meteor, waits 0.75 seconds, schedules the drop, and disarms gadget
			// mode.
			yield return new WaitForSeconds(0.75f);
			NeedToDrop();

			useGadget = false;
		}
	}

	/// <summary>
	/// Arms gadget mode with the given id. Update builds the preview from the next frame on.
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
	/// Undoes a preview. Jewels lose their highlight and rocks return to full colour. The two lists
	/// are cleared together so their indexes stay aligned.
	/// </summary>
	public void ClearTempBoardItemsLists()
	{
		foreach (GameObject gObject in tempBoardItemsList)
		{
			if (gObject != null)
			{
				if (gObject.tag == tagJewel)
				{
					gObject.GetComponent<Jewel>().BonusSelection(false);
				}
				else if (gObject.tag == tagRock)
				{
					gObject.GetComponent<Rock>().rTexture.color = new Color(1, 1, 1);
				}
			} 
			// For gadget 2, each object's texture is looked up at its own index in the saved list.
			if (gadget == 2)
			{
				gObject.GetComponent<Jewel>().jTexture.material.mainTexture = tempBoardItemsSpritesList[tempBoardItemsList.IndexOf(gObject)];
			}
		}
		tempBoardItemsList.Clear();
		tempBoardItemsSpritesList.Clear();
	}

	/// <summary>
	/// Removes the picked highlight from the stored jewels and empties the list.
	/// </summary>
	public void ClearSelectedJewels()
	{
		foreach (Jewel jewel in selectedJewels)
		{
			if (jewel != null)
				jewel.Pick(false);
		}
		selectedJewels.Clear();
	}

	/// <summary>
	/// The first pass runs bottom-up and pulls the nearest piece above into each empty slot. For
	/// example, with slots 1 and 2 empty and a jewel at 3, slot 1 gets it by moving 2 cells, then
	/// slot 2 looks higher.
	/// </summary>
	public void CheckForFallingJewels()
	{
		for (int Row = 0; Row < boardSizeY; Row++)
		{
			for (int Column = 0; Column < boardSizeX; Column++)
			{
				if (boardItemsMapPosition[jewels, Column, Row] == null) 
				{
					int holes = HowManyHolesAbove(Column, Row);
						ShiftJewelsDown(Column, Row, holes);
				}
			}
		}

		// The second pass spawns a jewel above the board for every slot still empty.
		for (int Row = 0; Row < boardSizeY; Row++)
		{
			for (int Column = 0; Column < boardSizeX; Column++)
			{
				if (boardItemsMapPosition[jewels, Column, Row] == null)   
				{
					// The offset is the column's current number of empty slots. With slots 6 and 7
					// empty, the jewel for 6 spawns at height 8 and falls 2; then only 7 is empty,
					// so its jewel spawns at 8 and falls 1.
					int howHighFromBoard =  HowLowMustJewelGo(Column);
					Sprite jPicked = jSprites [UnityEngine.Random.Range (0, jSprites.Length)];

					GameObject jewelItem = Instantiate (jewelItemPref, Vector3.zero, Quaternion.identity) as GameObject;

					boardItemsMapPosition[jewels, Column, Row] = jewelItem;
					boardItemsMapPosition [jewels, Column, Row].GetComponent<Jewel> ().CreateJewel(jPicked);
					jewelItem.transform.parent = jewelsHolder;
					jewelItem.transform.localPosition = new Vector3(Column, Row + howHighFromBoard, 0);
					Jewel jewel = jewelItem.gameObject.GetComponent<Jewel>();
					jewel.Move(4, howHighFromBoard);
				}
			}
		}
		// The next settled frame checks for runs formed by the fall.
		needToCheckCascades = true;
	}

	/// <summary>
	/// Moves the piece found `holes` cells above down into this slot, using direction 4, the code
	/// SwapJewels uses for down. Only NORMAL jewels and gadgets move. With holes 0, nothing moves.
	/// </summary>
	private void ShiftJewelsDown(int x, int y, int holes)
	{
		if (holes > 0 && IsInBoardRange(x, y + holes) && boardItemsMapPosition[jewels, x, y + holes] != null && 
			boardItemsMapPosition[jewels, x, y + holes].tag == tagJewel && boardItemsMapPosition[jewels, x, y + holes].GetComponent<Jewel>().state == Jewel.JState.NORMAL)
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
	/// Counts the empty slots from y upward, starting at 1 for y itself. Empty slots and trigger
	/// borders add to the count, and the first other piece ends it.
	/// </summary>
	private int HowManyHolesAbove(int x, int y)
	{
		int holes = 1;
		for (int i = y + 1; i < boardSizeY; i++)
		{
			// Trigger borders are passed through as if they were empty.
			if (boardItemsMapPosition[jewels, x, i] == null || (boardItemsMapPosition[jewels, x, i] != null && boardItemsMapPosition[jewels, x, i].tag == tagBorder && boardItemsMapPosition[jewels, x, i].GetComponent<Border>().isTrigger == true)) 
			{
				holes++;
				continue;
			}
			else if (boardItemsMapPosition[jewels, x, i].tag == tagJewel && boardItemsMapPosition[jewels, x, i].GetComponent<Jewel>().state != Jewel.JState.NORMAL || 
					(boardItemsMapPosition[jewels, x, i].tag == tagRock || boardItemsMapPosition[jewels, x, i].name == "dummy"))
			{
				// A non-NORMAL jewel, a rock or an earlier dummy blocks falling. An empty object
				// named dummy, parented to the blocker, fills the slot and the function returns 0,
				// so the second pass spawns nothing there and cells lower down are blocked too.
				boardItemsMapPosition[jewels, x, y] = new GameObject();
				boardItemsMapPosition[jewels, x, y].transform.parent = boardItemsMapPosition[jewels, x, i].transform;
				boardItemsMapPosition[jewels, x, y].name = "dummy";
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
	/// Counts every empty slot in the column, wherever it is.
	/// </summary>
	private int HowLowMustJewelGo(int x)
	{
		int tempSize = 0;
		for (int i = boardSizeY - 1; i >= 0; i--)
		{
			if (boardItemsMapPosition[jewels, x, i] == null) 
				tempSize++; 
		}
		return tempSize;
	}

	/// <summary>
	/// Runs after each refill. If runs exist, RemoveTriplets schedules another drop and the chain
	/// continues.
	/// </summary>
	public void CheckForCascades()
	{
		int newJewels = RemoveTriplets();
		// No runs means the chain is over. Swapping is unlocked, the chain counters are reset, and
		// the board is refilled if no move is left.
		if (newJewels == 0)
		{
			canSwap = true;
			totalTriplets = 0;
			totalRemovedJewels = 0;
			movesLeft = HowManyMovesLeft();

			if (movesLeft == 0) 
			{
				PopulateWithNewJewels ();
			}
		}
	}

	/// <summary>
	/// Kills every NORMAL jewel and rerolls the board until a move exists.
	/// </summary>
	public void PopulateWithNewJewels()
	{
		CurrentlyMovingJewels = 0;
		theBoardState = BState.PLAYING;
		needToDropJewels = false;
		canSwap = true;  
		for (int Row = 0; Row < boardSizeY; Row++)
		{
			for (int Column = 0; Column < boardSizeX; Column++)
			{
				if (IsInBoardRange (Column, Row)) 
				{
					if (boardItemsMapPosition [jewels, Column, Row] != null && boardItemsMapPosition [jewels, Column, Row].tag == tagJewel &&
						boardItemsMapPosition [jewels, Column, Row].GetComponent<Jewel> ().state == Jewel.JState.NORMAL) 
					{
						Jewel jewel = boardItemsMapPosition [jewels, Column, Row].GetComponent<Jewel> ();
						jewel.Die (Column, Row, "PopulateWithNewJewels");
					}
				}
			}
		}
		// Same reroll loop as in Reset.
		do 
		{
			ResetJewels ();
			movesLeft = HowManyMovesLeft ();
		}     
		while (movesLeft == 0);
	}

	
	/// <summary>
	/// A gadget on the bottom row, or resting on a border that is not a trigger, dies and leaves
	/// its slot. Any such removal schedules a drop.
	/// </summary>
	public void CheckForFallingGadgets()
	{
		bool needToDrop = false;
		for(int Row = 0; Row < boardSizeY; Row++)
		{
			for(int Column = 0; Column < boardSizeX; Column++)
			{
				if (boardItemsMapPosition [jewels, Column, Row] != null && boardItemsMapPosition [jewels, Column, Row].tag == tagGadget) 
				{
					// Row - 1 below zero means the bottom row.
					if (IsInBoardRange(Column, Row - 1) == false ||
						(boardItemsMapPosition[jewels, Column, Row - 1] != null && boardItemsMapPosition[jewels, Column, Row - 1].tag == tagBorder && boardItemsMapPosition[jewels, Column, Row - 1].GetComponent<Border>().isTrigger == false))
					{
						boardItemsMapPosition[jewels, Column, Row].GetComponent<Gadget>().Die();
						boardItemsMapPosition[jewels, Column, Row] = null;
						needToDrop = true;
					}
				}
			}
		}
		if (needToDrop)
		{
			NeedToDrop();
		}
	}
	
	/// <summary>
	/// Marks runs in a scratch grid, first horizontally and then vertically, so a cell shared by
	/// crossing runs is removed once. It returns CountMatch3's value, not the removed count.
	/// </summary>
	public int RemoveTriplets()
	{
		int match3 = CountMatch3 ();
		if (match3 == 0) 
		{
			return 0;
		}

		int removedJewels = 0;


		// True marks a slot for removal: run members plus rocks orthogonally next to NORMAL run
		// members.
		bool[,] remTemp = new bool[boardSizeX, boardSizeY];  
		for (int Row = 0; Row < boardSizeY; Row++)
		{ 
			int counter = 1;
			int startAt = 0;
			int endsAt = 0;
			for (int Column = 0; Column < boardSizeX; Column++)
			{	
				if (IsInBoardRange (Column, Row) && IsInBoardRange(Column + 1, Row) && boardItemsMapPosition [jewels, Column, Row] != null 
					&& boardItemsMapPosition [jewels, Column + 1, Row] != null && boardItemsMapPosition [jewels, Column, Row].tag == boardItemsMapPosition [jewels, Column + 1, Row].tag &&
					boardItemsMapPosition [jewels, Column, Row].tag == tagJewel && boardItemsMapPosition [jewels, Column, Row].GetComponent<Jewel> ().jTexture.material.mainTexture == 
					boardItemsMapPosition [jewels, Column + 1, Row].GetComponent<Jewel> ().jTexture.material.mainTexture) 
				{
					// Extends the run. For example, in the row A A A B, the counter reaches 3 with
					// endsAt 2, and the A/B break scores cells 0 to 2 and restarts at 3.
					counter++;
					endsAt = Column + 1;
				}
				else
				{ 
					// A break, including the missing neighbour at the last column, closes the run.
					// Only runs of three or more are scored.
					if (counter >= 3) 
					{
						totalTriplets++;
						ScoreMatch3 (counter, startAt, endsAt, Row, true);
						// Only during swap validation: a run with the same texture as the previous
						// one raises the counter and reports it, and any other texture restarts
						// the counter at 1.
						if (validateSwap) {
							if (boardItemsMapPosition [jewels, startAt, Row].GetComponent<Jewel> ().jTexture.material.mainTexture == oneColorTexture) {
								oneColorCounter++;
								levelController.TrophyChecker (new TrophyCheck (3, oneColorCounter));
									
							} else if (boardItemsMapPosition [jewels, startAt, Row].GetComponent<Jewel> ().jTexture.material.mainTexture != oneColorTexture || oneColorTexture == null) {
								oneColorCounter = 1;
								oneColorTexture = boardItemsMapPosition [jewels, startAt, Row].GetComponent<Jewel> ().jTexture.material.mainTexture;
							}
						}
						// A rock orthogonally next to any NORMAL member of the run is also marked,
						// so matches break adjacent rocks.
						for (int k = startAt; k <= endsAt; k++)
						{
							if (boardItemsMapPosition[jewels, k, Row].GetComponent<Jewel>().state == Jewel.JState.NORMAL)
							{
								if (IsInBoardRange(k, Row + 1) && !IsNull(jewels, k, Row + 1) &&
											boardItemsMapPosition[jewels, k, Row+ 1].tag == tagRock)
								{
										remTemp[k, Row + 1] = true;
								} 

								if (IsInBoardRange(k, Row - 1) && !IsNull(jewels, k, Row - 1) &&
											boardItemsMapPosition[jewels, k, Row - 1].tag == tagRock)
								{
										remTemp[k, Row - 1] = true;
								} 

								if (IsInBoardRange(k + 1, Row) && !IsNull(jewels, k + 1, Row) &&
											boardItemsMapPosition[jewels, k + 1, Row].tag == tagRock)
								{
										remTemp[k + 1, Row] = true;
								} 

								if (IsInBoardRange(k - 1, Row) && !IsNull(jewels, k - 1, Row) &&
											boardItemsMapPosition[jewels, k - 1, Row].tag == tagRock)
								{
										remTemp[k - 1, Row] = true;
								}
							}

							remTemp[k, Row] = true;
						}
					}
					// The next run starts just past the break.
					counter = 1;
					startAt = Column + 1;
					endsAt = 0;
				}
			}
			if (counter >= 3 && endsAt == boardSizeX - 1)
			{
				//clear at the end of row 
				totalTriplets++;
				ScoreMatch3(counter, startAt, endsAt, Row, true);
				if (validateSwap)
				{
					if (boardItemsMapPosition[jewels, startAt, Row].GetComponent<Jewel>().jTexture.material.mainTexture == oneColorTexture)       
					{
						oneColorCounter++;
						levelController.TrophyChecker(new TrophyCheck(3, oneColorCounter));
					}
					else if (boardItemsMapPosition[jewels, startAt, Row].GetComponent<Jewel>().jTexture.material.mainTexture != oneColorTexture || oneColorTexture == null)
					{
						oneColorCounter = 1;
						oneColorTexture = boardItemsMapPosition[jewels, startAt, Row].GetComponent<Jewel>().jTexture.material.mainTexture;
					}
				}
				for (int k = startAt; k <= endsAt; k++)
				{
					if (boardItemsMapPosition[jewels, k, Row].GetComponent<Jewel>().state == Jewel.JState.NORMAL)
					{
						if (IsInBoardRange(k, Row + 1) && !IsNull(jewels, k, Row + 1) &&
							boardItemsMapPosition[jewels, k, Row + 1].tag == tagRock)
						{
							remTemp[k, Row + 1] = true;
						} 

						if (IsInBoardRange(k, Row - 1) && !IsNull(jewels, k, Row - 1) &&
							boardItemsMapPosition[jewels, k, Row - 1].tag == tagRock)
						{
							remTemp[k, Row - 1] = true;
						} 

						if (IsInBoardRange(k + 1, Row) && !IsNull(jewels, k + 1, Row) &&
							boardItemsMapPosition[jewels, k + 1, Row].tag == tagRock)
						{
							remTemp[k + 1, Row] = true;
						} 

						if (IsInBoardRange(k - 1, Row) && !IsNull(jewels, k - 1, Row) &&
							boardItemsMapPosition[jewels, k - 1, Row].tag == tagRock)
						{
							remTemp[k - 1, Row] = true;
						}
					}

					remTemp[k, Row] = true;
				}
			}
		}
		

		// The vertical pass repeats the horizontal one along each column.
		for (int Column = 0; Column < boardSizeX; Column++)
		{
			int counter = 1;
			int startAt = 0;
			int endsAt = 0;
			for (int Row = 0; Row < boardSizeY; Row++)
			{
				if (IsInBoardRange(Column, Row + 1) && boardItemsMapPosition[jewels, Column, Row] != null && boardItemsMapPosition[jewels, Column, Row + 1] != null &&
					boardItemsMapPosition[jewels, Column, Row].tag == boardItemsMapPosition[jewels, Column, Row + 1].tag && boardItemsMapPosition[jewels, Column, Row].tag == tagJewel &&
					boardItemsMapPosition[jewels, Column, Row].GetComponent<Jewel>().jTexture.material.mainTexture ==
					boardItemsMapPosition[jewels, Column, Row + 1].GetComponent<Jewel>().jTexture.material.mainTexture)                                                                
				{
					counter++;
					endsAt = Row + 1;
				}
				else
				{
					if (counter >= 3) 
					{
						totalTriplets++;
						ScoreMatch3 (counter, startAt, endsAt, Column, false);
						if (validateSwap)
						{
							if (boardItemsMapPosition[jewels, Column, startAt].GetComponent<Jewel>().jTexture.material.mainTexture == oneColorTexture)
							{
								oneColorCounter++;
								levelController.TrophyChecker(new TrophyCheck(3, oneColorCounter));
							}
							else if (boardItemsMapPosition[jewels, Column, startAt].GetComponent<Jewel>().jTexture.material.mainTexture != oneColorTexture || oneColorTexture == null) 
							{
								oneColorCounter = 1;
								oneColorTexture = boardItemsMapPosition[jewels, Column, startAt].GetComponent<Jewel>().jTexture.material.mainTexture;
							}
						}
						for (int k = startAt; k <= endsAt; k++)
						{
							if(boardItemsMapPosition[jewels,Column, k].GetComponent<Jewel>().state == Jewel.JState.NORMAL)
							{
								if (IsInBoardRange(Column + 1, k) && !IsNull(jewels, Column + 1, k) &&
										boardItemsMapPosition[jewels, Column + 1, k].tag == tagRock)
								{
										remTemp[Column + 1, k] = true;
								} 

								if (IsInBoardRange(Column - 1, k) &&  !IsNull(jewels, Column - 1, k) && 
										boardItemsMapPosition[jewels, Column - 1, k].tag == tagRock)
								{
										remTemp[Column - 1, k] = true;
								} 

								if (IsInBoardRange(Column, k + 1) && !IsNull(jewels, Column, k + 1) &&
										boardItemsMapPosition[jewels, Column, k + 1].tag == tagRock)
								{
										remTemp[Column, k + 1] = true;
								} 

								if (IsInBoardRange(Column, k - 1) && !IsNull(jewels, Column, k - 1) &&
										boardItemsMapPosition[jewels, Column, k - 1].tag == tagRock)
								{
										remTemp[Column, k - 1] = true;
								}
							}

							remTemp[Column, k] = true;
						}
					}
					counter = 1;
					startAt = Row + 1;
					endsAt = 0;
				}
			}
			if (counter >= 3 && endsAt == boardSizeY - 1)
			{
				ScoreMatch3(counter, startAt, endsAt, Column, false);
				totalTriplets++;
				if (validateSwap)
				{
					if (boardItemsMapPosition[jewels, Column, startAt].GetComponent<Jewel>().jTexture.material.mainTexture == oneColorTexture)
					{
						oneColorCounter++;
						levelController.TrophyChecker(new TrophyCheck(3, oneColorCounter));
					}
					else if (boardItemsMapPosition[jewels, Column, startAt].GetComponent<Jewel>().jTexture.material.mainTexture != oneColorTexture || oneColorTexture == null)
					{
						oneColorCounter = 1;
						oneColorTexture = boardItemsMapPosition[jewels, Column, startAt].GetComponent<Jewel>().jTexture.material.mainTexture;
					}
				}
				for (int k = startAt; k <= endsAt; k++)
				{
					if (boardItemsMapPosition[jewels, Column, k].GetComponent<Jewel>().state == Jewel.JState.NORMAL)
					{
						if (IsInBoardRange(Column + 1, k) && !IsNull(jewels, Column + 1, k) && boardItemsMapPosition[jewels, Column + 1, k].tag == tagRock)
						{
							remTemp[Column + 1, k] = true;
						} 

						if (IsInBoardRange(Column - 1, k) && !IsNull(jewels, Column - 1, k) && boardItemsMapPosition[jewels, Column - 1, k].tag == tagRock)
						{
							remTemp[Column - 1, k] = true;
						} 

						if (IsInBoardRange(Column, k + 1) && !IsNull(jewels, Column, k + 1) && boardItemsMapPosition[jewels, Column, k + 1].tag == tagRock)
						{
							remTemp[Column, k + 1] = true;
						} 

						if (IsInBoardRange(Column, k - 1) && !IsNull(jewels, Column, k - 1) && boardItemsMapPosition[jewels, Column, k - 1].tag == tagRock)
						{
							remTemp[Column, k - 1] = true;
						}
					}
					remTemp[Column, k] = true;
				}
			}
		}

		// Removes everything marked. Jewels go through RemoveJewelAt and rocks die; both raise the
		// chain total, while removedJewels counts every marked slot.
		for (int Row = 0; Row < boardSizeY; Row++)
		{
			for (int Column = 0; Column < boardSizeX; Column++)
			{
				if (remTemp[Column, Row])
				{
					removedJewels++;
					if (boardItemsMapPosition[jewels, Column, Row].tag == tagJewel)
					{
						RemoveJewelAt(Column, Row);
					}
					else if (boardItemsMapPosition[jewels, Column, Row].tag == tagRock)
					{
						boardItemsMapPosition[jewels, Column, Row].GetComponent<Rock>().Die();
						totalRemovedJewels++;
					}
				}
			}
		}
		
		// Keeps the largest chain total seen on this board.
		longestChaine = longestChaine < totalRemovedJewels ? totalRemovedJewels : longestChaine;

		// Trophy 1 receives the combined score, then the label and the tothem are updated with
		// this pass's results.
		levelController.TrophyChecker(new TrophyCheck(1, score + MainGameController.Instance.score));
		levelController.UpdateScoreLable(score);
		levelController.tothem.MoveUp(removedJewels);

		NeedToDrop();
		return match3;
	}

	/// <summary>
	/// Scores one run and shows floating text. orientation true means xyPos is a row.
	/// </summary>
	private void ScoreMatch3(int counter, int startsAt, int endsAt, int xyPos, bool orientation)
	{
		// Multiplier is the chain's run count so far, capped at 5.
		int multy = totalTriplets > 5 ? 5 : totalTriplets;
		int longItem = endsAt - startsAt;

		// longItem is length minus one, so a first run of three scores 2 * 5 * 1 * 5 = 50, and a
		// run of four as the third in a chain scores 3 * 5 * 3 * 5 = 225.
		int scorePerItem = (longItem) * 5 * multy * 5;

		score += scorePerItem;

		if (totalTriplets > bestCombo)
		{
			//for trophy
			levelController.TrophyChecker(new TrophyCheck(4, totalTriplets));
			bestCombo = totalTriplets;
		}

		if (orientation)
		{
			// Text position is world coordinates times 100. longItem / 2 is integer division, so a
			// run of four shifts the text by one cell.
			Vector3 pos = new Vector3((boardItemsMapPosition[jewels, startsAt, xyPos].transform.position.x + longItem / 2) * 100, boardItemsMapPosition[jewels, startsAt, xyPos].transform.position.y * 100, 0);
			float x = pos.x;
			float y = pos.y;
			string scoreText = "+" + scorePerItem;

			levelController.ShowTripletScore (x, y, scoreText);
		}
		else
		{
			Vector3 pos = new Vector3(boardItemsMapPosition[jewels, xyPos, startsAt].transform.position.x * 100, (boardItemsMapPosition[jewels, xyPos, startsAt].transform.position.y + longItem / 2) * 100, 0);
			float x = pos.x;
			float y = pos.y;
			string scoreText = "+" + scorePerItem;

			levelController.ShowTripletScore (x, y, scoreText);
		}
	}

	/// <summary>
	/// Delays add up, and swapping stays locked until a later CheckForCascades finds no runs.
	/// </summary>
	public void NeedToDrop()
	{
		needToDropJewels = true;
		delayDrop += 0.3f;
		canSwap = false;
	}

	/// <summary>
	/// Expects a Jewel component in the jewel layer at (x, y). Cells out of range are ignored.
	/// </summary>
	public void RemoveJewelAt(int x, int y)
	{
		if (IsInBoardRange(x, y))
		{
			GameObject objectToRemove = boardItemsMapPosition[jewels, x, y];

			Jewel jewel = objectToRemove.gameObject.GetComponent<Jewel>();
			// Only a NORMAL jewel frees its slot. Die is still called, and the count still rises,
			// for jewels in other states.
			if (jewel.state == Jewel.JState.NORMAL)
			{
				boardItemsMapPosition[jewels, x, y] = null;
			}
			jewel.Die(x, y, string.Empty);
			totalRemovedJewels++;
		}
	}

	/// <summary>
	/// Legal means both ends are set, both slots are occupied, and the cells are orthogonal
	/// neighbours.
	/// </summary>
	public bool IsLegalSwap()  		
	{
		// Only the x coordinates are tested for the -1 unset marker.
		if (swapping.jewelAx < 0 || swapping.jewelBx < 0)
			return false;


		if (boardItemsMapPosition[jewels, swapping.jewelAx, swapping.jewelAy] == null || boardItemsMapPosition[jewels, swapping.jewelBx, swapping.jewelBy] == null)
			return false;

		int dx = swapping.jewelAx - swapping.jewelBx;	  
		int dy = swapping.jewelAy - swapping.jewelBy;
		if (Mathf.Abs(dx) > 1 || Mathf.Abs(dy) > 1) 			
		{
			return false;
		}
		// Diagonals fail. For A (3, 4) and B (4, 5), dx and dy are both -1, so the result is
		// false.
		if (Mathf.Abs(dx) == 1 && dy == 0 || Mathf.Abs(dy) == 1 && dx == 0) 
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Starts the move animations and exchanges the two map slots immediately, so the map already
	/// shows the swapped layout while the pieces move.
	/// </summary>
	void SwapJewels(theSwap swap)
	{
		int dirA;
		int dirB;
		bool swapLimit;

		// Direction codes follow the inline comments: 1 right, 2 left, 3 up, 4 down. Each jewel
		// moves toward the other's cell.
		if (swap.jewelAx > swap.jewelBx) 						
		{
			//left
			dirA = 2;
			dirB = 1;
		}
		else if (swap.jewelBx > swap.jewelAx) 					
		{
			//right
			dirA = 1;
			dirB = 2;
		} 
		else if (swap.jewelAy > swap.jewelBy) 					
		{
			//down
			dirA = 4;
			dirB = 3;
		}
		else 													
		{
			//up
			dirA = 3;
			dirB = 4;
		}
		// If either piece is not NORMAL, nothing moves and the map stays as it was.
		if (boardItemsMapPosition [jewels, swap.jewelAx, swap.jewelAy].GetComponent<Jewel> ().state == Jewel.JState.NORMAL && boardItemsMapPosition [jewels, swap.jewelBx, swap.jewelBy].GetComponent<Jewel> ().state == Jewel.JState.NORMAL)
		{
			swapLimit = false;
		}
		else
		{
			swapLimit = true;
		}

		if (!swapLimit)
		{
			Jewel jewel = boardItemsMapPosition[jewels, swap.jewelAx, swap.jewelAy].gameObject.GetComponent<Jewel>();
			jewel.Move(dirA);
			jewel = boardItemsMapPosition[jewels, swap.jewelBx, swap.jewelBy].gameObject.GetComponent<Jewel>();
			jewel.Move(dirB);

			// The slots are swapped after Move is called on both pieces, so each call reaches the
			// piece still at its original slot.
			GameObject temp = boardItemsMapPosition[jewels, swap.jewelAx, swap.jewelAy];
			boardItemsMapPosition[jewels, swap.jewelAx, swap.jewelAy] = boardItemsMapPosition[jewels, swap.jewelBx, swap.jewelBy];
			boardItemsMapPosition[jewels, swap.jewelBx, swap.jewelBy] = temp;
		}
	}

	/// <summary>
	/// Activates the blick on the top-left cell (0, boardSizeY - 1) one second after startup, then
	/// every `delay` seconds. Each round starts a new coroutine for the next one.
	/// </summary>
	IEnumerator Blicking(int delay)
	{
		if (start)
		{
			yield return new WaitForSeconds (1);
			// The blick layer was filled by ResetJewels during Reset, which Awake runs before this
			// coroutine starts.
			boardItemsMapPosition [blickCells, 0, boardSizeY - 1].GetComponent<Blick> ().isActive = true;
			start = false;
		}
		yield return new WaitForSeconds(delay);
		boardItemsMapPosition [blickCells, 0, boardSizeY - 1].GetComponent<Blick> ().isActive = true;
		StartCoroutine (Blicking (delay));
	}
}

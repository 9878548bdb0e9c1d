/*
 * A memory card game. A cardsX by cardsY grid is built with each sprite used at most twice, clicks
 * flip cards face up, and whenever an even number have been flipped Update checks pairs. Face-up
 * cards whose color has no face-up partner are turned back, pairs are marked matched, and once all
 * are matched the game ends and a notification shows unless TrophyChecker returns true. Update
 * does nothing while any card is rotating, since currentlyRotatingCards is static state shared
 * with the cards.
 */
using UnityEngine;
using System.Collections.Generic;

public class MiniGameBoard : MonoBehaviour {

	public enum MGState{
		PLAYING,
		ROTATING,
		GAMEOVER
	}
	public Sprite[] sprites;

	private float mouseClickX;
	private float mouseClickY;

	public int cardsX;
	public int cardsY;
	List<Sprite> tempSpritesList = new List<Sprite>();

	public Card[,] cardsMapPosition;
	public GameObject cardPref;
    public static MGState currentMGState = MGState.PLAYING;
	public static int currentlyRotatingCards;
	LevelController levelController;
	int facedCards;
	int matcheCards;
	public bool isActive;

	public float startTime;
	public int score;
	// Use this for initialization
	void Start () 
	{
		currentMGState = MGState.PLAYING;
		currentlyRotatingCards = 0;
		// The starting score is 1000 per card, for example 16000 for a 4 by 4 grid.
		score = cardsX * cardsY * 1000;
		levelController = GameObject.Find ("LevelController").GetComponent<LevelController>();
		cardsMapPosition = new Card[cardsX, cardsY];
		FillingTempSpritesList();
        CreateCards();
		FixBoardPosition();
        mouseClickX = -1.0f;
        mouseClickY = -1.0f;
	}

	void FixBoardPosition()
	{
		// Centers the grid of 1.8 by 2.6 unit cards. For example, 4 by 3 cards puts the board at
		// (2.5 - (7.2 - 1.4)/2, 2 - (7.8 - 1.5)/2) = (-0.4, -1.15).
		transform.position = new Vector2(2.5f-(((cardsX*1.8f)-1.4f)/2),2f-(((cardsY*2.6f)-1.5f)/2));
	}

	void Update () {

		if (currentlyRotatingCards > 0)
			return;
		
		if (currentMGState == MGState.GAMEOVER)
			return;
		
		if (!isActive)
			return;


		startTime+=Time.deltaTime;
		// Pairs are judged only when an even number of cards have been flipped, that is, after the
		// second card of a turn.
		if (facedCards%2 == 0)
			{
				for (int i = 0; i < cardsX; i++) {
					for (int j = 0; j < cardsY; j++) {
						if (CountColorMatches(cardsMapPosition[i,j].color) < 2)
						{
							if (cardsMapPosition[i,j].faced)
							{
								facedCards--;
								RotateAllFacedCards();
							}
						}
						else if (CountColorMatches(cardsMapPosition[i,j].color) == 2){
							if (cardsMapPosition[i,j].faced)
							{
								cardsMapPosition[i,j].matched = true;
							}
						}
					}
				}
				if (CheckForEndOfGame())
				{
					currentMGState = MGState.GAMEOVER;
					if (!levelController.TrophyChecker(new TrophyCheck(0, 0)))
					{
						levelController.ShowNotification(Texts.LevelComplete);
					}
				}
			}

			if (Input.GetMouseButton(0) && currentlyRotatingCards == 0)
			{
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;

				if (Physics.Raycast(ray, out hit, 30.0f))
				{
					if (hit.transform.tag == "card"){
						if (!hit.transform.GetComponent<Card>().faced)
						{
							hit.transform.GetComponent<Card>().RotateCard();
							facedCards++;
						}
					}
					else{
						mouseClickY = -1f;
						mouseClickX = -1f;
					}
				}

			}
	}

	public bool CheckForEndOfGame()
	{
		for (int i = 0; i < cardsX; ++i)
		{
			for (int j = 0; j < cardsY; j++)
			{
				if (!cardsMapPosition[i,j].matched)
				{
					return false;
				}
			}
		}
		return true;
	}
	public void  CreateCards()
	{

		for (int j = 0; j < cardsY; j++) {
			for (int i = 0; i < cardsX; i++) {
				
				GameObject newCard = Instantiate(cardPref, Vector3.zero, Quaternion.identity) as GameObject;
				newCard.transform.parent = transform;
				if (i>0){
					// Each card goes 1.8 units right of its left neighbor, and from the second row
					// on its position is replaced by 2.6 units above the card below it.
					newCard.transform.localPosition = cardsMapPosition[i-1,j].transform.localPosition;
					newCard.transform.localPosition += new Vector3(1.8f, 0,0);
		
				}
				else {
					newCard.transform.localPosition += new Vector3(0, j,0);

				}
			    
				if (j>0){
					newCard.transform.localPosition = cardsMapPosition[i,j-1].transform.localPosition;
					newCard.transform.localPosition += new Vector3(0, 2.6f,0);
					
				}
				else {
					newCard.transform.localPosition += new Vector3(0, j,0);
					
				}
				cardsMapPosition[i, j] = newCard.GetComponent<Card>();
				newCard.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = tempSpritesList[Random.Range(0, tempSpritesList.Count)]; 
				// The new card is already in the map, so a count above 2 means a third copy. The
				// loop then rerolls, dropping each overused sprite from the list.
				if (ColorsCounter(newCard.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite) > 2)
				{
					while (true)
					{
						newCard.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = tempSpritesList[Random.Range(0, tempSpritesList.Count)];
						if (ColorsCounter(newCard.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite) <= 2)
						{
							break;
						}
						tempSpritesList.Remove(newCard.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite);
					}
				}
			}
		}
	}

	int ColorsCounter(Sprite tempSprite)
	{
		int count = 0;
		for (int i = 0; i < cardsX; i++) {
			for (int j = 0; j < cardsY; j++) {
				if (count > 2)
					break;

				if (cardsMapPosition[i,j] != null) {
					if (cardsMapPosition[i, j].transform.GetChild(0).GetComponent<SpriteRenderer>().sprite == tempSprite) {
						count++;
					}
				}
			}
		}
		return count;
	}

	void FillingTempSpritesList()
	{
		// Takes half as many sprites as cards, for example 8 for 16 cards, so each sprite fills
		// one pair; sprites must hold at least that many.
		for (int i = 0; i < (cardsX * cardsY / 2) ; i++)
		{
			tempSpritesList.Add(sprites[i]);
		}
	}

	int CountColorMatches(string color)
	{
		int count = 0;
		for (int i = 0; i < cardsX; i++)
		{
			for (int j = 0; j < cardsY; j++)
			{
				if (cardsMapPosition[i,j].faced && cardsMapPosition[i,j].color == color)
				{
					count++;
				}
			}
		}
		return count;
	}

	void RotateAllFacedCards()
	{
		for (int i = 0; i < cardsX; i++)
		{
			for (int j = 0; j < cardsY; j++)
			{
				if (cardsMapPosition[i, j].faced && !cardsMapPosition[i, j].rotatingBack && !cardsMapPosition[i, j].matched)
				{
					cardsMapPosition[i, j].RotateCardBack();
				}
			}
		}
	}
}

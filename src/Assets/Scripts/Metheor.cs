using UnityEngine;

// A meteor of the meteor rain (Board.MetheroRain): made above and to the right of a board item, it flies to
// the item in flightTime seconds, then breaks it as a match does (Board.RemoveJewelAt for a jewel: the jewel
// goes, or loses a layer of ice, and the gold under it is freed; Rock.Die for a rock) and goes itself. The
// board drops new jewels into the holes when the rain is over.
public class Metheor : MonoBehaviour
{
	public float flightTime = 0.5f;

	private GameObject target;
	private Vector3 targetPosition;
	private float speed;
	private bool moving;

	public void Move(GameObject item)
	{
		target = item;
		targetPosition = item.transform.position;
		// Speed is chosen so every flight lasts flightTime whatever the distance: 3 units at 0.5 s
		// gives 6 units per second.
		speed = Vector3.Distance(transform.position, targetPosition) / flightTime;
		moving = true;
	}

	void Update()
	{
		if (!moving)
			return;

		transform.position = Vector3.MoveTowards(transform.position, targetPosition, speed * Time.deltaTime);
		// MoveTowards never overshoots and lands exactly on the target, so this equality ends the
		// flight.
		if (transform.position == targetPosition)
		{
			moving = false;
			Hit();
			Destroy(gameObject);
		}
	}

	private void Hit()
	{
		if (target == null || Board.boardItemsMapPosition == null)
			return;

		// Board items sit at whole local coordinates, so rounding gives the grid cell.
		int x = Mathf.RoundToInt(target.transform.localPosition.x);
		int y = Mathf.RoundToInt(target.transform.localPosition.y);
		if (x < 0 || y < 0 || x >= Board.boardItemsMapPosition.GetLength(1) || y >= Board.boardItemsMapPosition.GetLength(2))
			return;
		if (target.tag == Board.tagJewel)
		{
			Board board = FindObjectOfType<Board>();
			// Only if the map still holds this jewel at that cell, since it may have moved or gone
			// during the flight.
			if (board != null && Board.boardItemsMapPosition[Board.jewels, x, y] == target)
				board.RemoveJewelAt(x, y);
		}
		else if (target.tag == Board.tagRock)
		{
			target.GetComponent<Rock>().Die();
		}
	}
}

using UnityEngine;

// A one-shot shine: switched on (isActive), its renderer shows for duration seconds, then it switches itself off.
// Board and PuzzleBoard put one on every cell (layer blickCells, at the cell's local position) and every few seconds
// switch on the one in the top-left corner; passOnAfter seconds after a cell's shine starts it switches on the shines
// of the cell on its right and the cell below, so the shine runs over the whole board diagonally.
public class Blick : MonoBehaviour
{
	public float duration = 0.4f;
	public float passOnAfter = 0.05f;

	private bool m_IsActive;
	private float m_Time;
	private bool m_PassedOn;

	public bool isActive
	{
		get { return m_IsActive; }
		set
		{
			// The timer restarts only on an off-to-on switch. A shine reached again from its other
			// neighbour while running keeps its time and passes on only once.
			if (value && !m_IsActive)
			{
				m_Time = 0f;
				m_PassedOn = false;
			}
			m_IsActive = value;
			Show(value);
		}
	}

	void Awake()
	{
		Show(m_IsActive);
	}

	void Update()
	{
		if (!m_IsActive)
			return;

		m_Time += Time.deltaTime;
		if (!m_PassedOn && m_Time >= passOnAfter)
		{
			m_PassedOn = true;
			PassOn();
		}
		if (m_Time >= duration)
			isActive = false;
	}

	// Only a cell's own shine hands on (not a jewel's HoverBlick).
	private void PassOn()
	{
		GameObject[,,] map = Board.boardItemsMapPosition ?? PuzzleBoard.boardItemsMapPosition;
		int x = Mathf.RoundToInt(transform.localPosition.x);
		int y = Mathf.RoundToInt(transform.localPosition.y);
		// Only the shine stored at its own cell on layer blickCells passes on.
		if (ShineAt(map, x, y) != this)
			return;
		Blick right = ShineAt(map, x + 1, y), below = ShineAt(map, x, y - 1);
		if (right != null)
			right.isActive = true;
		if (below != null)
			below.isActive = true;
	}

	private static Blick ShineAt(GameObject[,,] map, int x, int y)
	{
		// Off the map or at an empty cell it returns null, so the run stops at the board's edges.
		if (map == null || x < 0 || y < 0 || x >= map.GetLength(1) || y >= map.GetLength(2) || map[Board.blickCells, x, y] == null)
			return null;
		return map[Board.blickCells, x, y].GetComponent<Blick>();
	}

	private void Show(bool show)
	{
		Renderer shine = GetComponent<Renderer>();
		if (shine != null)
			shine.enabled = show;
	}
}

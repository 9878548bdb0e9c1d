using UnityEngine;

// A one-shot shine: switched on (isActive), its renderer shows for duration seconds, then it switches itself off.
// Board and PuzzleBoard put one on every cell and every few seconds switch on the one in the top-left corner.
public class Blick : MonoBehaviour
{
	public float duration = 0.4f;

	private bool m_IsActive;
	private float m_Time;

	public bool isActive
	{
		get { return m_IsActive; }
		set
		{
			if (value && !m_IsActive)
				m_Time = 0f;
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
		if (m_Time >= duration)
			isActive = false;
	}

	private void Show(bool show)
	{
		Renderer shine = GetComponent<Renderer>();
		if (shine != null)
			shine.enabled = show;
	}
}

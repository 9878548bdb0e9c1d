/*
 * Tells the receiver which trophy is under the pointer by sending ShowDescription with tType, and
 * sends ShowDefaultDescription with no argument when the pointer leaves.
 */
using UnityEngine;

public class TrophyHover : MonoBehaviour {
	public TrophyType tType;
	public GameObject receiver;

	public enum TrophyType{
		FiveTimesTothem,
		Points250k,
		Points500k,
		Points1kk,
		FinishedGame,
		ThreeTimesOneColor,
		FiveTimesOneColor,
		Combo10PerMove,
		Combo15PerMove,
		AllGadgetsActive,
		Left10s
	}
	
	void OnHover (bool isOver)
	{
		if (isOver)
			receiver.SendMessage ("ShowDescription", tType);
		else
			receiver.SendMessage ("ShowDefaultDescription");
	}
}

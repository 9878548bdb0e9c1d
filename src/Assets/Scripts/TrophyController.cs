/*
 * Runs the trophy room screen. On enable it fetches player data, switches each trophy button on or
 * off from that player's trophy flags and puts the default texts back in the labels. On disable it
 * turns every button off, and the next opening sets each one again from current data. The flags
 * come from the stored profile when the room is opened from the menu. When it is opened from
 * gameplay or puzzle, they come from MainGameController's player object, and trophies listed in
 * that scene controller's TrophyRoomStack get their backgrounds animated. Hovering a trophy swaps
 * the labels through ShowDescription, and GoToMainMenu returns to whichever scene opened the room.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrophyController : MonoBehaviour {

	/// <summary>
	/// Each button's isEnabled shows whether that trophy is earned. The button's first child must
	/// carry a TrophyBackground for the animation in ActivateTrophies.
	/// </summary>
	public TrophyImageButton FiveTimesTothem;
	public TrophyImageButton Points250k;
	public TrophyImageButton Points500k;
	public TrophyImageButton Points1kk;
	public TrophyImageButton FinishedGame;
	public TrophyImageButton ThreeTimesOneColor;
	public TrophyImageButton FiveTimesOneColor;
	public TrophyImageButton Combo10PerMove;
	public TrophyImageButton Combo15PerMove;
	public TrophyImageButton AllGadgetsActive;
	public TrophyImageButton Left10s;

	public string[] t_name;
	public string[] t_description;

	public string defaultNameText;
	public string defaultDescriptionText;

	public UILabel nameLabel;
	public UILabel descriptionLabel;

	/// <summary>
	/// Trophy indices to animate, read from the active scene controller's TrophyRoomStack. It is
	/// only assigned when the room is opened from gameplay or puzzle.
	/// </summary>
	private List<int> stackList;

	private PlayerData activePlayer;

	UserProfiles m_UserProfile;

	/// <summary>
	/// Turns all eleven buttons off, so no button keeps its earned look into the next opening.
	/// OnEnable then sets each one again.
	/// </summary>
	void OnDisable() {
		ThreeTimesOneColor.isEnabled = false;
		FiveTimesOneColor.isEnabled = false;
		FiveTimesTothem.isEnabled = false;
		Points250k.isEnabled = false;
		Points500k.isEnabled = false;
		Points1kk.isEnabled = false;
		Combo10PerMove.isEnabled = false;
		Combo15PerMove.isEnabled = false;
		Left10s.isEnabled = false;
		AllGadgetsActive.isEnabled = false;
		FinishedGame.isEnabled = false;
	}

	/// <summary>
	/// The player data must be fetched before ActivateTrophies, which reads it in the menu case.
	/// </summary>
	void OnEnable() {
		activePlayer = UserProfiles.GetActivePlayerData();
		ActivateTrophies();
		ShowDefaultDescription();
	}

	/// <summary>
	/// The play scene is checked before the puzzle scene, so if both are active only the play path
	/// runs. The scene controller's ContinueAfterTrophyScene is called before the scene is loaded
	/// again.
	/// </summary>
	public void GoToMainMenu() {
		if(MainGameController.Instance.PlayGameScene.activeSelf == true) {
			// GameObject.Find matches by name, so the object must be named exactly LevelController
			// and be active.
			GameObject.Find("LevelController").GetComponent<LevelController>().ContinueAfterTrophyScene();
			MainGameController.Instance.LoadGame();
		}
		else if(MainGameController.Instance.PuzzleScene.activeSelf == true) {
			GameObject.Find("PuzzleController").GetComponent<PuzzleController>().ContinueAfterTrophyScene();
			MainGameController.Instance.LoadPuzzleScreen();
		}
		else {
			MainGameController.Instance.LoadMainMenu();
		}
	}

	void ActivateTrophies() {
		// Opened from the menu: flags come from the stored profile data.
		if(MainGameController.Instance.PlayGameScene.activeSelf == false && MainGameController.Instance.PuzzleScene.activeSelf == false) {
			ThreeTimesOneColor.isEnabled = activePlayer.ThreeTimesOneColor;
			FiveTimesOneColor.isEnabled = activePlayer.FiveTimesOneColor;
			FiveTimesTothem.isEnabled = activePlayer.FiveTimesTothem;
			Points250k.isEnabled = activePlayer.Points250k;
			Points500k.isEnabled = activePlayer.Points500k;
			Points1kk.isEnabled = activePlayer.Points1kk;
			Combo10PerMove.isEnabled = activePlayer.Combo10PerMove;
			Combo15PerMove.isEnabled = activePlayer.Combo15PerMove;
			Left10s.isEnabled = activePlayer.Left10s;
			AllGadgetsActive.isEnabled = activePlayer.AllGadgetsActive;
			FinishedGame.isEnabled = activePlayer.FinishedGame;
		}
		else {
			// Opened from gameplay or puzzle: flags come from MainGameController's player object
			// instead.
			ThreeTimesOneColor.isEnabled = MainGameController.Instance.player.ThreeTimesOneColor;
			FiveTimesOneColor.isEnabled = MainGameController.Instance.player.FiveTimesOneColor;
			FiveTimesTothem.isEnabled = MainGameController.Instance.player.FiveTimesTothem;
			Points250k.isEnabled = MainGameController.Instance.player.Points250k;
			Points500k.isEnabled = MainGameController.Instance.player.Points500k;
			Points1kk.isEnabled = MainGameController.Instance.player.Points1kk;
			Combo10PerMove.isEnabled = MainGameController.Instance.player.Combo10PerMove;
			Combo15PerMove.isEnabled = MainGameController.Instance.player.Combo15PerMove;
			Left10s.isEnabled = MainGameController.Instance.player.Left10s;
			AllGadgetsActive.isEnabled = MainGameController.Instance.player.AllGadgetsActive;
			FinishedGame.isEnabled = MainGameController.Instance.player.FinishedGame;
			
			// The stack is taken from the controller of the same scene whose active state chose
			// this branch.
			if(MainGameController.Instance.PlayGameScene.activeSelf == true) {
				stackList = GameObject.Find("LevelController").GetComponent<LevelController>().TrophyRoomStack;
			}
			else {
				stackList = GameObject.Find("PuzzleController").GetComponent<PuzzleController>().TrophyRoomStack;
			}
			
			// Each index maps to one trophy in the switch order. For example, a stack of {1, 4}
			// animates the Points250k background, then the FinishedGame one. Indices outside 0 to
			// 10 do nothing, and a duplicate calls MoveToTrophyPosition again.
			foreach(int i in stackList) {
				switch(i) {
					case 0:
						// The background is taken from the button's first child.
						FiveTimesTothem.transform.GetChild(0).GetComponent<TrophyBackground>().MoveToTrophyPosition();
						break;
					case 1:
						Points250k.transform.GetChild(0).GetComponent<TrophyBackground>().MoveToTrophyPosition();
						break;
					case 2:
						Points500k.transform.GetChild(0).GetComponent<TrophyBackground>().MoveToTrophyPosition();
						break;
					case 3:
						Points1kk.transform.GetChild(0).GetComponent<TrophyBackground>().MoveToTrophyPosition();
						break;
					case 4:
						FinishedGame.transform.GetChild(0).GetComponent<TrophyBackground>().MoveToTrophyPosition();
						break;
					case 5:
						ThreeTimesOneColor.transform.GetChild(0).GetComponent<TrophyBackground>().MoveToTrophyPosition();
						break;
					case 6:
						FiveTimesOneColor.transform.GetChild(0).GetComponent<TrophyBackground>().MoveToTrophyPosition();
						break;
					case 7:
						Combo10PerMove.transform.GetChild(0).GetComponent<TrophyBackground>().MoveToTrophyPosition();
						break;
					case 8:
						Combo15PerMove.transform.GetChild(0).GetComponent<TrophyBackground>().MoveToTrophyPosition();
						break;
					case 9:
						AllGadgetsActive.transform.GetChild(0).GetComponent<TrophyBackground>().MoveToTrophyPosition();
						break;
					case 10:
						Left10s.transform.GetChild(0).GetComponent<TrophyBackground>().MoveToTrophyPosition();
						break;
				}
			}
		}
	}

	/// <summary>
	/// Shows the texts used when no trophy is hovered. It is called on every enable.
	/// </summary>
	public void ShowDefaultDescription() {
		nameLabel.text = Texts.DefaultTrophyNameText;
		descriptionLabel.text = Texts.DefaultTrophyStoryText;
	}

	/// <summary>
	/// Each trophy type shows the numbered text pair one above its stack index. For example,
	/// Points500k (index 2) shows Trophy3Name and Trophy3Story. A type not listed leaves the labels
	/// unchanged.
	/// </summary>
	public void ShowDescription(TrophyHover.TrophyType trophy) {
		switch(trophy) {
			case TrophyHover.TrophyType.FiveTimesTothem:
				nameLabel.text = Texts.Trophy1Name;
				descriptionLabel.text = Texts.Trophy1Story;
				break;
			case TrophyHover.TrophyType.Points250k:
				nameLabel.text = Texts.Trophy2Name;
				descriptionLabel.text = Texts.Trophy2Story;
				break;
			case TrophyHover.TrophyType.Points500k:
				nameLabel.text = Texts.Trophy3Name;
				descriptionLabel.text = Texts.Trophy3Story;
				break;
			case TrophyHover.TrophyType.Points1kk:
				nameLabel.text = Texts.Trophy4Name;
				descriptionLabel.text = Texts.Trophy4Story;
				break;
			case TrophyHover.TrophyType.FinishedGame:
				nameLabel.text = Texts.Trophy5Name;
				descriptionLabel.text = Texts.Trophy5Story;
				break;
			case TrophyHover.TrophyType.ThreeTimesOneColor:
				nameLabel.text = Texts.Trophy6Name;
				descriptionLabel.text = Texts.Trophy6Story;
				break;
			case TrophyHover.TrophyType.FiveTimesOneColor:
				nameLabel.text = Texts.Trophy7Name;
				descriptionLabel.text = Texts.Trophy7Story;
				break;
			case TrophyHover.TrophyType.Combo10PerMove:
				nameLabel.text = Texts.Trophy8Name;
				descriptionLabel.text = Texts.Trophy8Story;
				break;
			case TrophyHover.TrophyType.Combo15PerMove:
				nameLabel.text = Texts.Trophy9Name;
				descriptionLabel.text = Texts.Trophy9Story;
				break;
			case TrophyHover.TrophyType.AllGadgetsActive:
				nameLabel.text = Texts.Trophy10Name;
				descriptionLabel.text = Texts.Trophy10Story;
				break;
			case TrophyHover.TrophyType.Left10s:
				nameLabel.text = Texts.Trophy11Name;
				descriptionLabel.text = Texts.Trophy11Story;
				break;
		}
	}

}

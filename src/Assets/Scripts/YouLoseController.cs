/*
 * Lose-screen buttons that forward to MainGameController's menu or map loading.
 */
using UnityEngine;

public class YouLoseController : MonoBehaviour {
	
	public void LoadMainMenu() {
		MainGameController.Instance.LoadMainMenu();
	}
	
	public void LoadMap() {
		MainGameController.Instance.LoadMap();
	}
}

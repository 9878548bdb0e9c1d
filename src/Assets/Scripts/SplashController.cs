/*
 * Shows a splash sequence and then starts loading the game. Images found in a splash folder are
 * shown first, then the inspector-assigned devLogo textures, with OnGUI drawing the current one at
 * the shared alpha. A key press or the end of the sequence calls StartGame.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class SplashController : MonoBehaviour {
	public Texture2D[] devLogo;
	
	private Texture2D LogoTexture;
	private Rect LogoTextureDimensions;
	
	private float alpha = 0;
	
	public GameObject loadingScene;
	private bool canStart = true;
	
	void Start() {
		MainGameController.Instance.currentScene = transform.gameObject;
		MainGameController.Instance.LoadingScene = loadingScene;
		StartCoroutine(ShowImages());
	}

	public void Update() {
		if (Input.anyKeyDown && canStart) {
			StartGame();
		}
	}
	
	public void StartGame() {
		// canStart lets LoadLoadinScreen run once, whichever comes first: the key press or the
		// finished coroutine.
		if (canStart == true) {
			MainGameController.Instance.LoadLoadinScreen();
			canStart = false;
		}
	}
	
	void OnGUI () {
		GUI.color = new Color(Color.white.r, Color.white.g, Color.white.b, alpha);
		if (LogoTexture) {
			GUI.DrawTexture(LogoTextureDimensions, LogoTexture);
		}
	}
	
	IEnumerator ShowImages () {
		HashSet<string> extensionCondition = new HashSet<string> {
			".jpg", ".png"
		};
		
		// Only top-level files ending in .jpg or .png, in any letter case, are kept; without a
		// splash folder only devLogo is shown.
		string[] Files = Directory.Exists("splash") ? Directory.GetFiles(Path.GetFullPath("splash"), "*.*", SearchOption.TopDirectoryOnly).Where(f => extensionCondition.Contains(new FileInfo(f).Extension, StringComparer.OrdinalIgnoreCase)).ToArray() : new string[0];
		
		foreach (string FileName in Files) {
			var FullPath = "file://" + FileName;
			FullPath = FullPath.Replace('\\', '/');
			
			WWW URL = new WWW (FullPath);
			yield return URL;
			
			// Each image fades the previous one out over 0.5 s, swaps, fades in over 0.5 s, then
			// holds 2.5 s.
			float t = 1;
			while(t > 0) {
				yield return new WaitForEndOfFrame();
				t = Mathf.Clamp01(t - Time.deltaTime / 0.5f);
				alpha = t;
			}
			
			LogoTexture = URL.texture;
			// Fills the screen height and keeps the aspect ratio, centred: a 1024x512 image on
			// 1920x1080 gets width 2160 and x -120.
			var targWidth = LogoTexture.width / (float)LogoTexture.height * Screen.height;
			
			LogoTextureDimensions = new Rect(Screen.width / 2 - targWidth / 2, 0, targWidth, Screen.height);
			
			while(t < 1) {
				yield return new WaitForEndOfFrame();
				t = Mathf.Clamp01(t + Time.deltaTime / 0.5f);
				alpha = t;
			}
			
			yield return new WaitForSeconds(2.5f);
			
		}
		
		for(int i = 0; i < devLogo.Length; i++) {
		    float _t = 1;
		    while(_t > 0) {
		        yield return new WaitForEndOfFrame();
		        _t = Mathf.Clamp01(_t - Time.deltaTime / 0.5f);
		        alpha = _t;
		    }
		    
		    LogoTexture = devLogo[i];
		    var _targWidth = LogoTexture.width / (float)LogoTexture.height * Screen.height;
		    
		    LogoTextureDimensions = new Rect(Screen.width / 2 - _targWidth / 2, 0, _targWidth, Screen.height);
		    
		    while(_t < 1) {
		        yield return new WaitForEndOfFrame();
		        _t = Mathf.Clamp01(_t + Time.deltaTime / 0.5f);
		        alpha = _t;
		    }
		    
		    yield return new WaitForSeconds(2.5f);
		}
		
		StartGame();
	}
}

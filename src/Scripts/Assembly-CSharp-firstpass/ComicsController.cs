/*
 * Runs once the comics screen is shown. Half a second after enabling, it advances the saved
 * chapter and level in MainGameController and picks the next scene: the first level, the map or
 * the main menu.
 */
using UnityEngine;

public class ComicsController : MonoBehaviour {
    public Texture[] video;
    public UITexture texture;
    int chapter;
    private MovieTexture movTexture = null;
    bool canSkip;

    void OnEnable()
    {
        canSkip = true;
        chapter = MainGameController.Instance.currentChapter;
        // The delay lets the screen show before moving on. LoadMapScreen is public and can also be
        // called directly, so canSkip stops the two calls from both acting.
        Invoke("LoadMapScreen",0.5f);
    }
	
	// Update is called once per frame
	void Update () {
	}

   public void LoadMapScreen()
   {
       
       if(canSkip)
       { 
           canSkip = false;
           // The chapter is never advanced past 9. For example, chapter 3 with maxChapter 3 and
           // maxLevel 0 becomes chapter 4 with maxLevel 1, and then the map loads.
           if (MainGameController.Instance.currentChapter == MainGameController.Instance.maxChapter && MainGameController.Instance.currentChapter != 9)
           {
               MainGameController.Instance.maxChapter++;
           }
           MainGameController.Instance.currentChapter =  MainGameController.Instance.maxChapter;
           if (MainGameController.Instance.maxLevel == 0 && MainGameController.Instance.maxChapter == 1)
           {
               MainGameController.Instance.maxLevel++;
               MainGameController.Instance.currentLevel = MainGameController.Instance.maxLevel;
               MainGameController.Instance.LoadGame();
           }
           else if (MainGameController.Instance.maxLevel == 0 && MainGameController.Instance.maxChapter > 1)
           {
               MainGameController.Instance.maxLevel++;
               MainGameController.Instance.LoadMap();
           }
           else if (MainGameController.Instance.maxLevel > 0 && MainGameController.Instance.currentLevel == MainGameController.Instance.maxLevel)
           {
               MainGameController.Instance.LoadMainMenu();
           }
           else
           {
               MainGameController.Instance.LoadMap();
           }
       }
   }
}

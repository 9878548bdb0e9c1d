/*
 * Fills the end-of-level summary with the chapter and level, the score, a bonus icon, the time and
 * the running total. It credits that bonus and adds the score to the game-wide total, then reveals
 * the four stat widgets one by one. OnDisable hides them again, so each showing starts with them
 * hidden.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

public class EndOfMiniGamePanel : MonoBehaviour {

    public string[] sprites;
    public UILabel levelChapterLabel;
    public UILabel levelScoreLable;
    public UISprite bonusForLevelSprite;
    public UILabel levelTimeLabel;
    public UILabel totalScoreLabel;
    public int random;
    public LevelController lController;

    void OnDisable()
    {
        NGUITools.SetActive(levelScoreLable.gameObject, false);

        NGUITools.SetActive(levelTimeLabel.gameObject, false);

        NGUITools.SetActive(totalScoreLabel.gameObject, false);

        NGUITools.SetActive(bonusForLevelSprite.gameObject, false);
    }    

    public void SetEndOfMiniGamePanelData(int levelScore, float levelTime)
    {
        levelChapterLabel.text = Texts.Chapter + " " + MainGameController.Instance.currentChapter + "       " + Texts.Level + " " + MainGameController.Instance.currentLevel ;
        levelScoreLable.text = levelScore.ToString("0" + Texts.NumericalDivider + "0", CultureInfo.InvariantCulture);
        // Chapter n picks index n-1, except chapter 9, which picks 7. Chapter 3 therefore uses
        // sprites[2] and bonus 2.
        random = MainGameController.Instance.currentChapter != 9 ? MainGameController.Instance.currentChapter - 1 : 7;
        bonusForLevelSprite.spriteName = sprites[random]; 
        lController.AddBonus(random);
        // For 125.4 seconds this gives 2 minutes and 5 seconds, shown as 2:05 because {1:00} pads
        // the seconds.
        int timeMinutes = Mathf.FloorToInt(levelTime / 60);
        int timeSeconts = Mathf.FloorToInt(levelTime % 60);
        levelTimeLabel.text = string.Format("{0}:{1:00}", timeMinutes, timeSeconts);
        // The total is updated before the label and before SetData runs, so both see the new
        // score.
        MainGameController.Instance.score += levelScore;
        totalScoreLabel.text = MainGameController.Instance.score.ToString("0" + Texts.NumericalDivider + "0", CultureInfo.InvariantCulture);
        StartCoroutine(ShowStats());
        MainGameController.Instance.SetData();
    }

    IEnumerator ShowStats()
    {
        // Each widget appears 0.5 seconds after the previous one with sound effect 32, so the full
        // reveal takes two seconds.
        yield return new WaitForSeconds(0.5f);
        NGUITools.SetActive(levelScoreLable.gameObject, true);
        MainGameController.Instance.soundController.PlayEffect(32, false);
        yield return new WaitForSeconds(0.5f);
        NGUITools.SetActive(bonusForLevelSprite.gameObject, true);
        MainGameController.Instance.soundController.PlayEffect(32, false);
        yield return new WaitForSeconds(0.5f);
        NGUITools.SetActive(levelTimeLabel.gameObject, true);
        MainGameController.Instance.soundController.PlayEffect(32, false);
        yield return new WaitForSeconds(0.5f);
        NGUITools.SetActive(totalScoreLabel.gameObject, true);
        MainGameController.Instance.soundController.PlayEffect(32, false);

    }
}

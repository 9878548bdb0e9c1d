/*
 * Fills the end-of-level results panel and reveals its statistics one at a time.
 * SetEndOfLevelPanelData works out the time bonus, passes the score with the bonus included to
 * UserProfiles.GetScoreData to get the best score to show, writes every label, adds the bonus to
 * the controller's running score and starts ShowStats. ShowStats then turns on six result labels
 * at half-second steps, each with a sound. OnDisable hides those same six labels again, so the
 * sequence can replay the next time the panel opens.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;

public class EndOfLevelPanel : MonoBehaviour {

    public UILabel levelChapterLabel;
    public UILabel levelScoreLable;
    public UILabel longestChaineLabel;
    public UILabel bestComboLabel;
    public UILabel levelTimeLabel;
    public UILabel bonusForTimeLabel;
    public UILabel totalScoreLabel;
    public UILabel bestScore;

    /// <summary>
    /// Only the six labels that ShowStats reveals are hidden here; the chapter/level label and the
    /// best-score label stay visible.
    /// </summary>
    void OnDisable()
    {
        NGUITools.SetActive( levelScoreLable.gameObject, false);
        NGUITools.SetActive(longestChaineLabel.gameObject, false);
        NGUITools.SetActive(levelTimeLabel.gameObject, false);
        NGUITools.SetActive(bestComboLabel.gameObject, false);
        NGUITools.SetActive(bonusForTimeLabel.gameObject, false);
        NGUITools.SetActive(totalScoreLabel.gameObject, false);
    }    

    public void SetEndOfLevelPanelData(int levelScore, int longestChaine, int bestCombo, float levelTime, float timeLimit)
    {
        UserProfiles uP = new UserProfiles();
        // In timed play the bonus is 5 points per second left. With timeLimit 90 and levelTime 70,
        // (90 - 70) * 5 = 100, so 100 is added to levelScore. If levelTime exceeds timeLimit, the
        // bonus is negative.
        ScoreParams curScore = uP.GetScoreData(MainGameController.Instance.currentChapter, MainGameController.Instance.currentLevel - 1, 
            MainGameController.Instance.playWithTime ? levelScore + Mathf.RoundToInt((timeLimit - levelTime) * 5) : levelScore, MainGameController.Instance.playerName);
        string bestScoreString = curScore.score.ToString("0" + Texts.NumericalDivider + "0", CultureInfo.InvariantCulture);
        bestScore.text = Texts.BestScore + ": " + bestScoreString + "("+curScore.player+")";
        // The level is shown as currentLevel minus one, the same level index that is passed to
        // GetScoreData.
        levelChapterLabel.text = Texts.Chapter + " " + MainGameController.Instance.currentChapter +"       "+Texts.Level +" "+ (MainGameController.Instance.currentLevel-1);
        levelScoreLable.text = levelScore.ToString("0" + Texts.NumericalDivider + "0", CultureInfo.InvariantCulture);
        longestChaineLabel.text = longestChaine.ToString();
        bestComboLabel.text = bestCombo.ToString();
        // Splits the seconds into minutes and zero-padded seconds: 125.7 gives 2 and 5, which is
        // shown as "2:05".
        int timeMinutes = Mathf.FloorToInt(levelTime / 60);
        int timeSeconts = Mathf.FloorToInt(levelTime % 60);
        levelTimeLabel.text = string.Format("{0}:{1:00}", timeMinutes, timeSeconts);
        bonusForTimeLabel.text = MainGameController.Instance.playWithTime ? Mathf.RoundToInt((timeLimit - levelTime) * 5).ToString() : "0";
        // The bonus is added before the total label below reads the running score, so the total
        // shown includes it.
        MainGameController.Instance.score += MainGameController.Instance.playWithTime ? Mathf.RoundToInt((timeLimit - levelTime) * 5) : 0;
        totalScoreLabel.text = MainGameController.Instance.score.ToString("0"+Texts.NumericalDivider+"0", CultureInfo.InvariantCulture);
        StartCoroutine(ShowStats());
        MainGameController.Instance.SetData();
    }

    /// <summary>
    /// Each of the six steps waits 0.5 s, plays effect 32 and turns on one label, so the last label
    /// appears after 3 s.
    /// </summary>
    IEnumerator ShowStats()
    {
        yield return new WaitForSeconds(0.5f);
        MainGameController.Instance.soundController.PlayEffect(32, false);
        NGUITools.SetActive(levelScoreLable.gameObject, true);
        yield return new WaitForSeconds(0.5f);
        MainGameController.Instance.soundController.PlayEffect(32, false);
        NGUITools.SetActive(longestChaineLabel.gameObject, true);
        yield return new WaitForSeconds(0.5f);
        MainGameController.Instance.soundController.PlayEffect(32, false);
        NGUITools.SetActive(levelTimeLabel.gameObject, true);
        yield return new WaitForSeconds(0.5f);
        MainGameController.Instance.soundController.PlayEffect(32, false);
        NGUITools.SetActive(bestComboLabel.gameObject, true);
        yield return new WaitForSeconds(0.5f);
        MainGameController.Instance.soundController.PlayEffect(32, false);
        NGUITools.SetActive(bonusForTimeLabel.gameObject, true);
        yield return new WaitForSeconds(0.5f);
        MainGameController.Instance.soundController.PlayEffect(32, false);
        NGUITools.SetActive(totalScoreLabel.gameObject, true);
    }
}

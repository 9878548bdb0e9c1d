/*
 * Builds two top-ten score tables, one for adventure scores and one for relaxation scores, each
 * under its own holder transform. On every enable it clears both holders, reads the saved player
 * list through UserProfiles, ranks players by each score, pads short tables from a built-in list
 * and instantiates one prefab row per rank. SetList then shows the holder that matches the static
 * currentList, and SwitchList flips between the holders afterwards. Rows belonging to the active
 * player are drawn in a separate font.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System;
using System.Globalization;

public class HightScoresDlg : MonoBehaviour
{
    /// <summary>
    /// Static, so the chosen list is shared by every instance of the dialog. In this class only
    /// Start assigns it, and Unity calls OnEnable before Start, so on the first enable it can still
    /// be null; SetList then falls through to the adventure list.
    /// </summary>
    public static string currentList;
    public GameObject scoreListItemPref;
    public Transform adventureScoreHolder;
    public Transform relaxationScoreHolder;
    public UILabel switchScoreListButtonLabel;
    public UIFont activePlayerFont;

	void Start ()
    {
        currentList = Texts.Adventure;
	}
	
	void OnEnable ()
    {
        // SetList writes the label again, turning any value other than the relaxation text into
        // the adventure text.
        switchScoreListButtonLabel.text = currentList;
        GetPlayersScoreData();
        SetList();
    }

    void SetList()
    {
        if (currentList == Texts.Relaxetion)
        {
            NGUITools.SetActive(relaxationScoreHolder.gameObject, true);
            NGUITools.SetActive(adventureScoreHolder.gameObject, false);
            switchScoreListButtonLabel.text = Texts.Relaxetion;
        }
        else
        {
            NGUITools.SetActive(relaxationScoreHolder.gameObject, false);
            NGUITools.SetActive(adventureScoreHolder.gameObject, true);
            switchScoreListButtonLabel.text = Texts.Adventure;
        }
    }

    public void SwitchList()
    {
        // The branch is chosen from the label text, not from currentList, and currentList is left
        // as it is, so the next OnEnable shows whatever currentList holds.
        if (switchScoreListButtonLabel.text == Texts.Adventure)
        {
            NGUITools.SetActive(relaxationScoreHolder.gameObject, true);
            NGUITools.SetActive(adventureScoreHolder.gameObject, false);
            switchScoreListButtonLabel.text = Texts.Relaxetion;
        }
        else
        {
            NGUITools.SetActive(relaxationScoreHolder.gameObject, false);
            NGUITools.SetActive(adventureScoreHolder.gameObject, true);
            switchScoreListButtonLabel.text = Texts.Adventure;
        }
    }

    public void GetPlayersScoreData()
    {
        // Old rows are destroyed first so repeated enables do not stack a second set of rows.
        if (adventureScoreHolder.childCount > 0)
        {
            foreach (Transform t in adventureScoreHolder)
            {
                Destroy(t.gameObject);
            }
        }
        if (relaxationScoreHolder.childCount > 0)
        {
            foreach (Transform t in relaxationScoreHolder)
            {
                Destroy(t.gameObject);
            }
        }
        UserProfiles up = new UserProfiles();
        List<PlayerData> pData = up.GetPlayerScoreList();

        // Players with a score of zero or less in a mode are left out of that mode's table; LINQ
        // ordering is stable, so tied players keep their order from the saved list.
        List<PlayerData> aData = pData.Where(p => p.a_Score > 0).OrderByDescending(p => p.a_Score).ToList();
        List<PlayerData> rData = pData.Where(p => p.r_Score > 0).OrderByDescending(p => p.r_Score).ToList();

        // Twenty fixed entries, each block of ten in descending score order: the first ten pad the
        // adventure table and the last ten pad the relaxation table.
        List<PlayerData> newData = new List<PlayerData>();
        PlayerData pd = new PlayerData();
        pd.name = "John";
        pd.a_Score = 1000000;
        pd.r_Score = 1000000;
        newData.Add(pd);

        pd = new PlayerData();
        pd.name = "George";
        pd.a_Score = 900000;
        pd.r_Score = 900000;
        newData.Add(pd);

        pd = new PlayerData();
        pd.name = "Steven";
        pd.a_Score = 800000;
        pd.r_Score = 800000;
        newData.Add(pd);

        pd = new PlayerData();
        pd.name = "Mike";
        pd.a_Score = 700000;
        pd.r_Score = 700000;
        newData.Add(pd);

        pd = new PlayerData();
        pd.name = "Lucy";
        pd.a_Score = 600000;
        pd.r_Score = 600000;
        newData.Add(pd);

        pd = new PlayerData();
        pd.name = "Kate";
        pd.a_Score = 500000;
        pd.r_Score = 500000;
        newData.Add(pd);

        pd = new PlayerData();
        pd.name = "Sammy";
        pd.a_Score = 400000;
        pd.r_Score = 400000;
        newData.Add(pd);

        pd = new PlayerData();
        pd.name = "Bob";
        pd.a_Score = 300000;
        pd.r_Score = 300000;
        newData.Add(pd);

        pd = new PlayerData();
        pd.name = "Nigel";
        pd.a_Score = 200000;
        pd.r_Score = 200000;
        newData.Add(pd);

        pd = new PlayerData();
        pd.name = "Sean";
        pd.a_Score = 100000;
        pd.r_Score = 100000;
        newData.Add(pd);

        pd = new PlayerData();
        pd.name = "George";
        pd.a_Score = 1000000;
        pd.r_Score = 1000000;
        newData.Add(pd);

        pd = new PlayerData();
        pd.name = "Steven";
        pd.a_Score = 900000;
        pd.r_Score = 900000;
        newData.Add(pd);

        pd = new PlayerData();
        pd.name = "Mike";
        pd.a_Score = 800000;
        pd.r_Score = 800000;
        newData.Add(pd);

        pd = new PlayerData();
        pd.name = "Lucy";
        pd.a_Score = 700000;
        pd.r_Score = 700000;
        newData.Add(pd);

        pd = new PlayerData();
        pd.name = "Kate";
        pd.a_Score = 600000;
        pd.r_Score = 600000;
        newData.Add(pd);

        pd = new PlayerData();
        pd.name = "Sammy";
        pd.a_Score = 500000;
        pd.r_Score = 500000;
        newData.Add(pd);

        pd = new PlayerData();
        pd.name = "Bob";
        pd.a_Score = 400000;
        pd.r_Score = 400000;
        newData.Add(pd);

        pd = new PlayerData();
        pd.name = "Nigel";
        pd.a_Score = 300000;
        pd.r_Score = 300000;
        newData.Add(pd);

        pd = new PlayerData();
        pd.name = "Sean";
        pd.a_Score = 200000;
        pd.r_Score = 200000;
        newData.Add(pd);

        pd = new PlayerData();
        pd.name = "John";
        pd.a_Score = 100000;
        pd.r_Score = 100000;
        newData.Add(pd);
     

        // countA and countR keep the real entry count, so the loop bound stays fixed while the
        // list grows. Example: three saved adventure scores give countA = 3, the loop adds
        // newData[0] to newData[6], and aData ends with exactly ten entries, re-sorted after each
        // add so filler and real scores interleave. With ten or more real entries nothing is added
        // and only the top ten are shown.
        int countA = 10;
        int countR = 10;
        // make list of 10
        if (aData.Count < 10)
        {
            countA = aData.Count;

            for (int i = 0; i < 10 - countA; i++)
            {
                aData.Add(newData[i]);

                aData = aData.Where(p => p.a_Score > 0).OrderByDescending(p => p.a_Score).ToList();
            }
        }
        if (rData.Count < 10)
        {
            countR = rData.Count;

            for (int i = 0; i < 10 - countR; i++)
            {
                // The i + 10 offset draws from the second block; at most ten entries are added, so
                // the index stays between 10 and 19.
                rData.Add(newData[i + 10]);

                rData = rData.Where(p => p.r_Score > 0).OrderByDescending(p => p.r_Score).ToList();
            }
        }

        // Rows start at local y = 300 and step down 60 per rank, so rank 10 sits at y = -240. Both
        // loops read exactly ten entries, which the padding above provides.
        float offset = 300;
        for (int i = 0; i < 10; i++)
        {
            string index = (i + 1) + ".";
            string pName = aData[i].name;
            // Formatting uses the invariant culture with a custom pattern built around
            // Texts.NumericalDivider, so the text does not change with the machine's locale.
            string pScore = aData[i].a_Score.ToString("0" + Texts.NumericalDivider + "0", CultureInfo.InvariantCulture);
            bool active = aData[i].isActive;
            CreateScoreListItem(index, pName, pScore, true, offset, active);
            offset -= 60;
        }

        offset = 300;
        for (int i = 0; i < 10; i++)
        {
            string index = (i + 1) + ".";
            string pName = rData[i].name;
            string pScore = rData[i].r_Score.ToString("0" + Texts.NumericalDivider + "0", CultureInfo.InvariantCulture);
            bool active = rData[i].isActive;
            CreateScoreListItem(index, pName, pScore, false, offset, active);
            offset -= 60;
        }
    }

    /// <summary>
    /// mode true puts the row under the adventure holder, false under the relaxation holder. No row
    /// is created when the formatted score is the string "0".
    /// </summary>
    void CreateScoreListItem(string index, string name, string score, bool mode, float yOffset, bool active)
    {
        if (score != "0")
        {
            GameObject go = Instantiate(scoreListItemPref, Vector2.zero, Quaternion.identity) as GameObject;
            if (mode)
            {
                // Setting the parent keeps the world transform, so localPosition and localScale
                // are set below to place the row by yOffset and cancel any scale taken from the
                // holder.
                go.transform.parent = adventureScoreHolder;
            }
            else
            {
                go.transform.parent = relaxationScoreHolder;
            }

            if (active)
            {
                // Only the font differs for the active player's row; the three labels are filled
                // the same way for every row.
                go.GetComponent<ScoreListItem>().labelIndex.font = activePlayerFont;
                go.GetComponent<ScoreListItem>().labelName.font = activePlayerFont;
                go.GetComponent<ScoreListItem>().labelScore.font = activePlayerFont;
            }
            //Set index
            go.GetComponent<ScoreListItem>().labelIndex.text = index;
            // Set name
            go.GetComponent<ScoreListItem>().labelName.text = name;
            // Set score
            go.GetComponent<ScoreListItem>().labelScore.text = score;

            go.transform.localPosition = new Vector2(0, yOffset);
            go.transform.localScale = new Vector3(1, 1, 1);
        }
    }
}

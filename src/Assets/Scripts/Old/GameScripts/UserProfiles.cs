/*
 * Stores player profiles, per-level best scores, a cross-player score table, bonuses, settings,
 * trophies and tutorial flags as XML files under the user's Documents folder, and reads a
 * per-level time table from a path relative to the working directory. Every method works through
 * the one static XmlDocument: it loads a file from disk, finds the player element whose Active
 * attribute equals XmlConstants.TRUE (or whose name matches), edits attributes and saves the whole
 * file back. The constructor must run before any static method, because it is what first creates
 * m_XmlDoc. Live game values come from and go to the MainGameController.Instance singleton, and
 * its playWithTime flag picks the timed (adventure) or untimed (relax) set of files and
 * attributes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;
using System.IO;


/// <summary>
/// Instances hold no fields of their own, so every instance and every static method share the same
/// document and the same files, and any method that loads a file replaces whatever an earlier call
/// left in m_XmlDoc.
/// </summary>
public class UserProfiles
{
	
	
	/// <summary>
	/// Each of these fragments is joined to the Documents folder by plain string concatenation
	/// rather than Path.Combine, which is why each one starts with a slash.
	/// </summary>
	static string m_PathToFile = "/Torvolor/Amazing Gifts/Data/profiles.xml";
	/// <summary>
	/// The root element of the score table file has the same name as the profiles root, so
	/// SetScoreData and DeletePlayer query it with the profiles root path.
	/// </summary>
	static string m_PathToScoresFile = "/Torvolor/Amazing Gifts/Data/scores.xml";
	/// <summary>
	/// The two per-level best score files share one layout (a scores root holding one Score element
	/// per chapter and level), and GetScoreData and AddNewScore choose between them by
	/// playWithTime.
	/// </summary>
	static string m_PathToAventureLevelScoresFile = "/Torvolor/Amazing Gifts/Data/adventurelevelscores.xml";
	static string m_PathToRelaxLevelScoresFile = "/Torvolor/Amazing Gifts/Data/relaxlevelscores.xml";
	/// <summary>
	/// This path is relative and is never joined to Documents, so it resolves against the process
	/// working directory; this class only reads it and never creates it.
	/// </summary>
	static string m_PathToLevelTimeFile = "Data/leveltime.xml";
	/// <summary>
	/// This document is shared by all callers and is reloaded from disk at the start of nearly
	/// every method, so in-memory edits last only until the next Load.
	/// </summary>
	static XmlDocument m_XmlDoc;
	
	
    /// <summary>
    /// Setting XmlResolver to null keeps later Load calls from resolving external DTDs or entities.
    /// Only the profiles file is tested, and when it is absent CreateXML writes all four data
    /// files.
    /// </summary>
    public UserProfiles()
	{		
		m_XmlDoc = new XmlDocument();
		m_XmlDoc.XmlResolver = null;
		 // If the profiles file exists but a scores file is missing, nothing here recreates it,
		 // and the methods that later load that file will throw.
		 if(!File.Exists(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + m_PathToFile))
		{			
			CreateXML();
		}
	}
	
	/// <summary>
	/// Creates the nested folders one level at a time, then writes the profiles file, the score
	/// table and both per-level best score files, each holding only an empty root element. Any
	/// existing scores files are overwritten.
	/// </summary>
	void CreateXML()
	{
		// The three existence checks run top-down, so each Path.Combine builds on a folder that
		// already exists.
		string path = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) , "Torvolor");
		if (!Directory.Exists(path))
		{
			Directory.CreateDirectory(path);
		}
		path = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + "/Torvolor", "Amazing Gifts");
		if (!Directory.Exists(path))
		{
			Directory.CreateDirectory(path);
		}
		path = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + "/Torvolor/Amazing Gifts", "Data");
		if (!Directory.Exists(path))
		{
			Directory.CreateDirectory(path);
		}
		
		// The profiles root is built in the shared document, so after this call m_XmlDoc holds the
		// empty profiles tree as well as the saved file.
		XmlNode rootNode = m_XmlDoc.CreateElement(XmlConstants.RootProfilesNode);
		m_XmlDoc.AppendChild(rootNode);
		m_XmlDoc.Save(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) +m_PathToFile);
		
		
		// A separate XmlDocument is used for each file, because one XmlDocument accepts only a
		// single document element and the profiles root is already in m_XmlDoc.
		XmlDocument tempDoc = new XmlDocument();
		// The score table uses the profiles root name rather than the scores root name; the player
		// lookups in SetScoreData, GetPlayerScoreList and DeletePlayer depend on this.
		rootNode = tempDoc.CreateElement(XmlConstants.RootProfilesNode);
		tempDoc.AppendChild(rootNode);
		tempDoc.Save(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + m_PathToScoresFile);	

		// Both per-level files get the scores root, which GetScoreData and AddNewScore select by
		// name.
		tempDoc = new XmlDocument();
		rootNode = tempDoc.CreateElement(XmlConstants.RootScoresNode);
		tempDoc.AppendChild(rootNode);
		tempDoc.Save(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + m_PathToRelaxLevelScoresFile);	

		tempDoc = new XmlDocument();
		rootNode = tempDoc.CreateElement(XmlConstants.RootScoresNode);
		tempDoc.AppendChild(rootNode);
		tempDoc.Save(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + m_PathToAventureLevelScoresFile);
	}

	/// <summary>
	/// Builds a lookup key by joining the current chapter and level as text and returns the Time
	/// attribute of the first entry whose Level attribute equals that key, or 0 when no entry
	/// matches. A current level of 0 is looked up as level 1, so chapter 2 with level 0 gives the
	/// key "21".
	/// </summary>
	public static int GetLevelTime()
	{

		int chapter = MainGameController.Instance.currentChapter;
		int level = MainGameController.Instance.currentLevel == 0 ? 1 : MainGameController.Instance.currentLevel;

		// Depends on the constructor having created m_XmlDoc; the load replaces any profile data
		// held in the shared document.
		m_XmlDoc.Load(m_PathToLevelTimeFile);
		XmlNodeList nodeList = m_XmlDoc.SelectNodes(XmlConstants.RootTimeXmlNode + "/" + XmlConstants.LevelTime.TimeNodeName);
		for(int i = 0; i < nodeList.Count; ++i)
		{			
			XmlNode rootNode = nodeList.Item(i);
			XmlNode itemLevel = rootNode.Attributes.GetNamedItem(XmlConstants.LevelTime.Level);
			// The + operators here concatenate strings rather than add numbers: chapter 3 and
			// level 4 give "34", not 7. An entry with no Level attribute makes GetNamedItem return
			// null and the comparison throw.
			if(itemLevel.Value == chapter + string.Empty + level)
			{				
				// int.Parse throws when the Time attribute is not a whole number.
				return int.Parse(rootNode.Attributes.GetNamedItem(XmlConstants.LevelTime.Time).Value);

			}
		}


		return 0;
	}
	
	// Add new player
	public void AddNewUser(string name)
	{
		// A fresh document replaces the shared one before loading, so nothing left over from a
		// previous file is carried in. No duplicate check is made here; CheckForDoubles is the
		// separate check for that.
		m_XmlDoc = new XmlDocument();
		m_XmlDoc.XmlResolver = null;
		m_XmlDoc.Load(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + m_PathToFile);
		
		
		// SelectSingleNode with the bare root name matches the document element; on an empty or
		// missing file the load above has already thrown.
		XmlNode rootNode = m_XmlDoc.SelectSingleNode(XmlConstants.RootProfilesNode);
		
		
		
		
		// AddPlayerNode creates the player with Active set to FALSE, and SetActivePlayer later
		// makes it the only active player.
		XmlNode node = AddPlayerNode(name);
		
		// The player is attached before its children, which works because every child builder only
		// creates nodes in m_XmlDoc and does not look them up. Readers find children by element
		// name, so their order does not matter.
		rootNode.AppendChild(node);
		XmlNode trophyNode = AddTrophyNode();
		node.AppendChild(trophyNode);
		
		XmlNode bonusesNode = AddBonusesNode();
		node.AppendChild(bonusesNode);
		
		// AddSettingsNode asks IsEmpty, which reads the file on disk, and the new player has not
		// been saved yet. The first profile therefore gets the default volumes and flags, and
		// every later profile copies the settings currently held in MainGameController.
		XmlNode settingNode = AddSettingsNode();
		node.AppendChild(settingNode);
		
		XmlNode relaxScoresNode = AddRelaxScoresNode();
		node.AppendChild(relaxScoresNode);
		
		XmlNode tutorialsNode = AddTutorialsNode();
		node.AppendChild(tutorialsNode);
		
		
		
		
		
		
		// The save has to come before SetActivePlayer, because that method reloads the file from
		// disk; without the save the new player would be dropped and the reloaded old file written
		// back.
		m_XmlDoc.Save(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + m_PathToFile);
		SetActivePlayer(name);
		
		
		
		
	}
	/// <summary>
	/// Creates an empty container; SetRelaxScore appends one entry per chapter and level to it.
	/// </summary>
	XmlNode AddRelaxScoresNode()
	{
		XmlNode node = m_XmlDoc.CreateElement(XmlConstants.RelaxLevelScores.RelaxLevelScoresXmlNodeName);
		return node;
	}
	
	/// <summary>
	/// Records an untimed level score for the first active player, overwriting the matching entry
	/// in its relax scores container or appending a new entry. If no player is active, or the
	/// active player has no container, nothing is saved.
	/// </summary>
	public void SetRelaxScore(int chapter, int level, int score)
	{
		m_XmlDoc.Load(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + m_PathToFile);
		XmlNodeList playersNodeList = m_XmlDoc.SelectNodes(XmlConstants.RootProfilesNode + "/" + XmlConstants.Player.PlayerXmlNodeName);
		for(int i = 0; i < playersNodeList.Count; i++)
		{			
			XmlNode parent = playersNodeList.Item(i);
			XmlNode  activeItem = parent.Attributes.GetNamedItem(XmlConstants.Player.Active);
			
			if(activeItem.Value == XmlConstants.TRUE)
			{
				XmlNodeList childrens = parent.ChildNodes;
				
				for(int j = 0; j < childrens.Count; j++)
				{					
					// Only the first container of the first active player is used, and the method
					// returns in both branches below.
					if(childrens[j].Name == XmlConstants.RelaxLevelScores.RelaxLevelScoresXmlNodeName)
					{
						XmlNodeList scores = childrens[j].ChildNodes;
						for(int k = 0; k < scores.Count; k++)
						{
							// Attribute values are compared as text with chapter.ToString(), so an
							// entry stored as "01" does not match chapter 1. An entry missing
							// either attribute makes GetNamedItem return null and this line throw.
							if(scores[k].Attributes.GetNamedItem(XmlConstants.RelaxLevelScores.Chapter).Value == chapter.ToString() 
							   && scores[k].Attributes.GetNamedItem(XmlConstants.RelaxLevelScores.Level).Value == level.ToString())
							{
								// The stored score is replaced whether the new value is higher or
								// lower; there is no best-score comparison as there is in
								// GetScoreData.
								scores[k].Attributes.GetNamedItem(XmlConstants.RelaxLevelScores.Score).Value = score.ToString();
								m_XmlDoc.Save(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + m_PathToFile);
								return;
							}
						}
						
						// The new entry's attributes are named with the Scores constants while the
						// lookup above reads the RelaxLevelScores constants, so the entry can only
						// be found again if both sets hold the same strings.
						XmlNode node = m_XmlDoc.CreateElement(XmlConstants.RelaxLevelScores.RelaxScoreNodeName);
						XmlAttribute attribute = m_XmlDoc.CreateAttribute(XmlConstants.Scores.Chapter);
						attribute.Value = chapter.ToString();
						node.Attributes.Append(attribute);
						
						attribute = m_XmlDoc.CreateAttribute(XmlConstants.Scores.Level);
						attribute.Value = level.ToString();
						node.Attributes.Append(attribute);
						
						attribute = m_XmlDoc.CreateAttribute(XmlConstants.Scores.Score);
						attribute.Value = score.ToString();
						node.Attributes.Append(attribute);
						
						// Appends to the container found above, so entries keep the order in which
						// levels were first scored.
						childrens[j].AppendChild(node);
						
						m_XmlDoc.Save(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + m_PathToFile);
						return;
					}
				}
			}
			
		}
	}
	
	/// <summary>
	/// Returns the stored untimed score for a chapter and level for the first active player, or 0
	/// when there is no active player, no container or no matching entry.
	/// </summary>
	public int GetRelaxScore(int chapter, int level)
	{
		m_XmlDoc.Load(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + m_PathToFile);
		XmlNodeList playersNodeList = m_XmlDoc.SelectNodes(XmlConstants.RootProfilesNode + "/" + XmlConstants.Player.PlayerXmlNodeName);
		for(int i = 0; i < playersNodeList.Count; i++)
		{			
			XmlNode parent = playersNodeList.Item(i);
			XmlNode  activeItem = parent.Attributes.GetNamedItem(XmlConstants.Player.Active);
			
			if(activeItem.Value == XmlConstants.TRUE)
			{
				XmlNodeList childrens = parent.ChildNodes;
				
				for(int j = 0; j < childrens.Count; j++)
				{					
					if(childrens[j].Name == XmlConstants.RelaxLevelScores.RelaxLevelScoresXmlNodeName)
					{
						// Only the first container is searched; when its entries have no match the
						// method returns 0 at once and does not look further.
						XmlNodeList scores = childrens[j].ChildNodes;
						for(int k = 0; k < scores.Count; k++)
						{
							if(scores[k].Attributes.GetNamedItem(XmlConstants.RelaxLevelScores.Chapter).Value == chapter.ToString() 
							   && scores[k].Attributes.GetNamedItem(XmlConstants.RelaxLevelScores.Level).Value == level.ToString())
							{
								// int.Parse throws when the stored score is not a whole number.
								return int.Parse(scores[k].Attributes.GetNamedItem(XmlConstants.RelaxLevelScores.Score).Value);
							}
						}
						
						return 0;
						
					}
				}
			}
			
		}
		return 0;
	}
	/// <summary>
	/// Appends a new Score element with chapter, level, score and player attributes to the
	/// per-level file picked by playWithTime: the adventure file when timed, the relax file
	/// otherwise. GetScoreData calls it only after finding no entry for that chapter and level.
	/// </summary>
	private void AddNewScore(int chapter,int level, int score, string player)
	{
		string path = string.Empty;
		if(MainGameController.Instance.playWithTime)
		{
			path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + m_PathToAventureLevelScoresFile;
		}
		else
		{
			path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + m_PathToRelaxLevelScoresFile;
		}
		// Replacing the shared document drops the copy GetScoreData had just loaded, which that
		// method no longer needs once it calls here.
		m_XmlDoc = new XmlDocument();		
		m_XmlDoc.XmlResolver = null;
		m_XmlDoc.Load(path);			
		XmlNode rootNode = m_XmlDoc.SelectSingleNode(XmlConstants.RootScoresNode);
		
		XmlNode playerNode = m_XmlDoc.CreateElement(XmlConstants.Scores.ScoreXmlNodeName);
		XmlAttribute chapterAttr = m_XmlDoc.CreateAttribute(XmlConstants.Scores.Chapter);
		chapterAttr.Value = chapter.ToString();
		playerNode.Attributes.Append(chapterAttr);
		
		XmlAttribute levelAttr = m_XmlDoc.CreateAttribute(XmlConstants.Scores.Level);
		levelAttr.Value = level.ToString();
		playerNode.Attributes.Append(levelAttr);
		
		XmlAttribute scoreAttr = m_XmlDoc.CreateAttribute(XmlConstants.Scores.Score);
		scoreAttr.Value = score.ToString();
		playerNode.Attributes.Append(scoreAttr);
		
		XmlAttribute playerAttr = m_XmlDoc.CreateAttribute(XmlConstants.Scores.Player);
		// Calling ToString on a null player string throws a NullReferenceException before anything
		// is saved.
		playerAttr.Value = player.ToString();
		playerNode.Attributes.Append(playerAttr);
		
		rootNode.AppendChild(playerNode);
		// The save writes back to the same path that was loaded, so timed and untimed scores never
		// mix.
		m_XmlDoc.Save(path);
	}
	
	/// <summary>
	/// Writes the current MainGameController score into the score table entry for the given name.
	/// The first entry with that name that is not marked deleted gets the adventure or relax score
	/// replaced, picked by playWithTime; if there is none, a new entry is appended.
	/// </summary>
	private static void SetScoreData(string name)
	{
		// This load replaces the profiles document that SetActivePlayerData had just saved, so
		// callers holding nodes from that document are no longer working on m_XmlDoc.
		m_XmlDoc.Load(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + m_PathToScoresFile);
		XmlNodeList scoreNodeList = m_XmlDoc.SelectNodes(XmlConstants.RootProfilesNode + "/" + XmlConstants.Player.PlayerXmlNodeName);
		for(int i = 0; i < scoreNodeList.Count; ++i)
		{			
			XmlNode playerNode = scoreNodeList.Item(i);
			XmlNode playerNameItem = playerNode.Attributes.GetNamedItem(XmlConstants.Player.Name);
			XmlNode playerRScoreItem = playerNode.Attributes.GetNamedItem(XmlConstants.Player.RelaxScore);
			XmlNode playerAScoreItem = playerNode.Attributes.GetNamedItem(XmlConstants.Player.AdventureScore);
			XmlNode playerIsDeletedItem = playerNode.Attributes.GetNamedItem(XmlConstants.Player.IsDeleted);
			
			// Entries marked deleted are skipped, so a name that was deleted and then created
			// again gets a fresh entry while the old row stays in the file.
			if(playerNameItem.Value == name && playerIsDeletedItem.Value == XmlConstants.FALSE)
			{				
				if(MainGameController.Instance.playWithTime)
				{
					// Only the current mode's column changes; the other mode's score in the same
					// entry is left as it was.
					playerAScoreItem.Value = MainGameController.Instance.score.ToString();
				}
				else
				{
					playerRScoreItem.Value = MainGameController.Instance.score.ToString();
				}
				m_XmlDoc.Save(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + m_PathToScoresFile);
				return;
				
			}
		}
		
		// This branch builds a new entry only when the loop above found no live entry for the
		// name.
		XmlNode node = m_XmlDoc.CreateElement(XmlConstants.Player.PlayerXmlNodeName);
		XmlAttribute attribute = m_XmlDoc.CreateAttribute(XmlConstants.Player.Name);
		attribute.Value = name;
		node.Attributes.Append(attribute);
		
		attribute = m_XmlDoc.CreateAttribute(XmlConstants.Player.RelaxScore);
		// For a timed game with score 1500 the new entry gets RelaxScore "0" and AdventureScore
		// "1500"; for an untimed game the two are swapped.
		attribute.Value = MainGameController.Instance.playWithTime ? "0" : MainGameController.Instance.score.ToString();
		node.Attributes.Append(attribute);
		
		attribute = m_XmlDoc.CreateAttribute(XmlConstants.Player.AdventureScore);
		attribute.Value = !MainGameController.Instance.playWithTime ? "0" : MainGameController.Instance.score.ToString();
		node.Attributes.Append(attribute);
		
		// New entries start live; DeletePlayer later flips this attribute instead of removing the
		// element.
		attribute = m_XmlDoc.CreateAttribute(XmlConstants.Player.IsDeleted);
		attribute.Value = XmlConstants.FALSE;
		node.Attributes.Append(attribute);
		
		
		XmlNode rootNode = m_XmlDoc.SelectSingleNode(XmlConstants.RootProfilesNode);
		
		rootNode.AppendChild(node);
		m_XmlDoc.Save(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + m_PathToScoresFile);
		
	}
	
	/// <summary>
	/// Keeps the best score per chapter and level in the file for the current mode and returns the
	/// record that stands after the call. With a stored 900 and a new 1200 the entry is rewritten
	/// and (chapter, level, 1200, player) is returned. With a stored 1200 and a new 900 the stored
	/// record and its player are returned unchanged. A tie keeps the stored record.
	/// </summary>
	public ScoreParams GetScoreData(int chapter, int level, int score, string player)
	{
		string path = string.Empty;
		if(MainGameController.Instance.playWithTime)
		{
			path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + m_PathToAventureLevelScoresFile;
		}
		else
		{
			path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + m_PathToRelaxLevelScoresFile;
		}
		// The per-level file is loaded into the shared document, replacing whatever it held
		// before.
		m_XmlDoc.Load(path);
		XmlNodeList scoreNodeList = m_XmlDoc.SelectNodes(XmlConstants.RootScoresNode + "/" + XmlConstants.Scores.ScoreXmlNodeName);
		for(int i = 0; i < scoreNodeList.Count; ++i)
		{			
			XmlNode scoresNode = scoreNodeList.Item(i);
			XmlNode chapterItem = scoresNode.Attributes.GetNamedItem(XmlConstants.Scores.Chapter);
			XmlNode levelItem = scoresNode.Attributes.GetNamedItem(XmlConstants.Scores.Level);
			XmlNode scoreItem = scoresNode.Attributes.GetNamedItem(XmlConstants.Scores.Score);
			
			// Stored values are parsed as numbers here, so "01" matches chapter 1 in this method,
			// unlike the text comparison in SetRelaxScore. Convert.ToInt64 throws on non-numeric
			// text.
			if(System.Convert.ToInt64(chapterItem.Value) == chapter && System.Convert.ToInt64(levelItem.Value) == level)
			{
				// The comparison is strict, so an equal score does not replace the stored holder.
				if(System.Convert.ToInt64(scoreItem.Value) < score)
				{
					// Chapter and level are written back with the values they already match; only
					// score and player actually change.
					scoresNode.Attributes.GetNamedItem(XmlConstants.Scores.Chapter).Value = chapter.ToString();
					scoresNode.Attributes.GetNamedItem(XmlConstants.Scores.Level).Value = level.ToString();
					scoresNode.Attributes.GetNamedItem(XmlConstants.Scores.Score).Value = score.ToString();
					scoresNode.Attributes.GetNamedItem(XmlConstants.Scores.Player).Value = player.ToString();
					m_XmlDoc.Save(path);
					return new ScoreParams(chapter, level, score, player);
				}
				// The stored values are parsed with Convert.ToInt32, so a stored score beyond the
				// int range throws here even though the Int64 comparison above accepted it.
				return new ScoreParams(){chapter = Convert.ToInt32(scoresNode.Attributes.GetNamedItem(XmlConstants.Scores.Chapter).Value), 
					level = Convert.ToInt32(scoresNode.Attributes.GetNamedItem(XmlConstants.Scores.Level).Value), 
					score = Convert.ToInt32(scoresNode.Attributes.GetNamedItem(XmlConstants.Scores.Score).Value), 
					player = scoresNode.Attributes.GetNamedItem(XmlConstants.Scores.Player).Value.ToString()};
				
			}
		}


		// Reached only when no entry for this chapter and level exists, so the first score for a
		// level is stored and returned as the best.
		AddNewScore(chapter, level, score, player);
		return new ScoreParams(chapter, level, score, player);
	}
	
	/// <summary>
	/// Builds an inactive player element carrying its name, puzzle level "1" and every relax and
	/// adventure counter set to "0"; GetActivePlayerData parses these numeric attributes later, so
	/// each one must hold a whole number.
	/// </summary>
	XmlNode AddPlayerNode(string name)
	{
		XmlNode node = m_XmlDoc.CreateElement(XmlConstants.Player.PlayerXmlNodeName);
		XmlAttribute attribute = m_XmlDoc.CreateAttribute(XmlConstants.Player.Active);
		attribute.Value = XmlConstants.FALSE;
		node.Attributes.Append(attribute);
		
		attribute = m_XmlDoc.CreateAttribute(XmlConstants.Player.Name);
		attribute.Value = name;
		node.Attributes.Append(attribute);
		
		
		attribute = m_XmlDoc.CreateAttribute(XmlConstants.Player.PuzzlesLevel);
		// An int's ToString gives plain digits here, so the attribute holds "1".
		attribute.Value = 1.ToString(); // first play
		node.Attributes.Append(attribute);		
		
		attribute = m_XmlDoc.CreateAttribute(XmlConstants.Player.RelaxScore);
		attribute.Value = 0.ToString(); // first play
		node.Attributes.Append(attribute);
		
		attribute = m_XmlDoc.CreateAttribute(XmlConstants.Player.RelaxCurrentLevel);
		attribute.Value = 0.ToString(); // first play
		node.Attributes.Append(attribute);
		
		attribute = m_XmlDoc.CreateAttribute(XmlConstants.Player.RelaxCurrentChapter);
		attribute.Value = 0.ToString(); // first play
		node.Attributes.Append(attribute);
		
		// The level name attribute also starts as "0"; GetActivePlayerData reads it back as text
		// rather than a number.
		attribute = m_XmlDoc.CreateAttribute(XmlConstants.Player.RelaxCurrentLevelName);
		attribute.Value = 0.ToString(); // first play
		node.Attributes.Append(attribute);
		
		attribute = m_XmlDoc.CreateAttribute(XmlConstants.Player.RelaxMaxLevel);
		attribute.Value = 0.ToString(); // first play
		node.Attributes.Append(attribute);

		attribute = m_XmlDoc.CreateAttribute(XmlConstants.Player.RelaxMaxChapter);
		attribute.Value = 0.ToString(); // first play
		node.Attributes.Append(attribute);


		attribute = m_XmlDoc.CreateAttribute(XmlConstants.Player.AdventureScore);
		attribute.Value = 0.ToString(); // first play
		node.Attributes.Append(attribute);
		
		attribute = m_XmlDoc.CreateAttribute(XmlConstants.Player.AdventureCurrentLevel);
		attribute.Value = 0.ToString(); // first play
		node.Attributes.Append(attribute);
		
		attribute = m_XmlDoc.CreateAttribute(XmlConstants.Player.AdventureCurrentChapter);
		attribute.Value = 0.ToString(); // first play
		node.Attributes.Append(attribute);
		
		attribute = m_XmlDoc.CreateAttribute(XmlConstants.Player.AdventureCurrentLevelName);
		attribute.Value = 0.ToString(); // first play
		node.Attributes.Append(attribute);
		
		attribute = m_XmlDoc.CreateAttribute(XmlConstants.Player.AdventureMaxLevel);
		attribute.Value = 0.ToString(); // first play
		node.Attributes.Append(attribute);

		attribute = m_XmlDoc.CreateAttribute(XmlConstants.Player.AdventureMaxChapter);
		attribute.Value = 0.ToString(); // first play
		node.Attributes.Append(attribute);
		
		return node;
	}
	
	/// <summary>
	/// Creates fifteen tutorial flags, T0 to T14, all FALSE. GetTutorialsData and SetTutorialsData
	/// look the flags up by the same literal names, so adding a tutorial means adding it in all
	/// three places.
	/// </summary>
	XmlNode AddTutorialsNode()
	{
		XmlNode node = m_XmlDoc.CreateElement(XmlConstants.Tutorials.TutorialsNodeName);
		
		XmlAttribute attribute = m_XmlDoc.CreateAttribute("T0");
		attribute.Value = XmlConstants.FALSE;
		node.Attributes.Append(attribute);
		
		attribute = m_XmlDoc.CreateAttribute("T1");
		attribute.Value = XmlConstants.FALSE;
		node.Attributes.Append(attribute);
		
		attribute = m_XmlDoc.CreateAttribute("T2");
		attribute.Value = XmlConstants.FALSE;
		node.Attributes.Append(attribute);
		
		attribute = m_XmlDoc.CreateAttribute("T3");
		attribute.Value = XmlConstants.FALSE;
		node.Attributes.Append(attribute);
		
		attribute = m_XmlDoc.CreateAttribute("T4");
		attribute.Value = XmlConstants.FALSE;
		node.Attributes.Append(attribute);
		
		attribute = m_XmlDoc.CreateAttribute("T5");
		attribute.Value = XmlConstants.FALSE;
		node.Attributes.Append(attribute);
		
		attribute = m_XmlDoc.CreateAttribute("T6");
		attribute.Value = XmlConstants.FALSE;
		node.Attributes.Append(attribute);
		
		attribute = m_XmlDoc.CreateAttribute("T7");
		attribute.Value = XmlConstants.FALSE;
		node.Attributes.Append(attribute);
		
		attribute = m_XmlDoc.CreateAttribute("T8");
		attribute.Value = XmlConstants.FALSE;
		node.Attributes.Append(attribute);
		
		attribute = m_XmlDoc.CreateAttribute("T9");
		attribute.Value = XmlConstants.FALSE;
		node.Attributes.Append(attribute);
		
		attribute = m_XmlDoc.CreateAttribute("T10");
		attribute.Value = XmlConstants.FALSE;
		node.Attributes.Append(attribute);
		
		attribute = m_XmlDoc.CreateAttribute("T11");
		attribute.Value = XmlConstants.FALSE;
		node.Attributes.Append(attribute);
		
		attribute = m_XmlDoc.CreateAttribute("T12");
		attribute.Value = XmlConstants.FALSE;
		node.Attributes.Append(attribute);
		
		attribute = m_XmlDoc.CreateAttribute("T13");
		attribute.Value = XmlConstants.FALSE;
		node.Attributes.Append(attribute);
		
		attribute = m_XmlDoc.CreateAttribute("T14");
		attribute.Value = XmlConstants.FALSE;
		node.Attributes.Append(attribute);
		
		
		
		
		return node;
	}
	
	/// <summary>
	/// Creates the eleven trophy flags, all FALSE; GetActivePlayerData treats a trophy as earned
	/// only when its value equals XmlConstants.TRUE.
	/// </summary>
	XmlNode AddTrophyNode()
	{
		XmlNode node = m_XmlDoc.CreateElement(XmlConstants.Trophy.TrophyXmlNodeName);
		
		XmlAttribute attribute = m_XmlDoc.CreateAttribute(XmlConstants.Trophy.ThreeTimesOneColor);
		attribute.Value = XmlConstants.FALSE;
		node.Attributes.Append(attribute);
		
		attribute = m_XmlDoc.CreateAttribute(XmlConstants.Trophy.FiveTimesOneColor);
		attribute.Value = XmlConstants.FALSE;
		node.Attributes.Append(attribute);
		
		attribute = m_XmlDoc.CreateAttribute(XmlConstants.Trophy.FiveTimesTothem);
		attribute.Value = XmlConstants.FALSE;
		node.Attributes.Append(attribute);
		
		attribute = m_XmlDoc.CreateAttribute(XmlConstants.Trophy.Points250k);
		attribute.Value = XmlConstants.FALSE;
		node.Attributes.Append(attribute);
		
		attribute = m_XmlDoc.CreateAttribute(XmlConstants.Trophy.Points500k);
		attribute.Value = XmlConstants.FALSE;
		node.Attributes.Append(attribute);
		
		attribute = m_XmlDoc.CreateAttribute(XmlConstants.Trophy.Points1kk);
		attribute.Value = XmlConstants.FALSE;
		node.Attributes.Append(attribute);
		
		attribute = m_XmlDoc.CreateAttribute(XmlConstants.Trophy.Combo10PerMove);
		attribute.Value = XmlConstants.FALSE;
		node.Attributes.Append(attribute);
		
		attribute = m_XmlDoc.CreateAttribute(XmlConstants.Trophy.Combo15PerMove);
		attribute.Value = XmlConstants.FALSE;
		node.Attributes.Append(attribute);
		
		attribute = m_XmlDoc.CreateAttribute(XmlConstants.Trophy.Left10s);
		attribute.Value = XmlConstants.FALSE;
		node.Attributes.Append(attribute);
		
		attribute = m_XmlDoc.CreateAttribute(XmlConstants.Trophy.AllGadgetsActive);
		attribute.Value = XmlConstants.FALSE;
		node.Attributes.Append(attribute);
		
		attribute = m_XmlDoc.CreateAttribute(XmlConstants.Trophy.FinishedGame);
		attribute.Value = XmlConstants.FALSE;
		node.Attributes.Append(attribute);
		return node;
	}
	
	/// <summary>
	/// Creates sixteen counters: each of eight bonus kinds once with the adventure prefix and once
	/// with the relaxation prefix, each attribute name being the prefix concatenated with the kind,
	/// all starting at "0". GetBonusesData and SetBonusesData build the names the same way and
	/// touch only the prefix chosen by playWithTime.
	/// </summary>
	XmlNode AddBonusesNode()
	{
		XmlNode node = m_XmlDoc.CreateElement(XmlConstants.Bonuses.BonusesXmlNodeName);
		
		XmlAttribute attribute = m_XmlDoc.CreateAttribute(XmlConstants.Bonuses.AdventureTag + XmlConstants.Bonuses.Axe);
		attribute.Value = "0";
		node.Attributes.Append(attribute);
		
		attribute = m_XmlDoc.CreateAttribute(XmlConstants.Bonuses.AdventureTag + XmlConstants.Bonuses.Time);
		attribute.Value = "0";
		node.Attributes.Append(attribute);
		
		attribute = m_XmlDoc.CreateAttribute(XmlConstants.Bonuses.AdventureTag + XmlConstants.Bonuses.Brush);
		attribute.Value = "0";
		node.Attributes.Append(attribute);
		
		attribute = m_XmlDoc.CreateAttribute(XmlConstants.Bonuses.AdventureTag + XmlConstants.Bonuses.TNT);
		attribute.Value = "0";
		node.Attributes.Append(attribute);
		
		attribute = m_XmlDoc.CreateAttribute(XmlConstants.Bonuses.AdventureTag + XmlConstants.Bonuses.Rocket);
		attribute.Value = "0";
		node.Attributes.Append(attribute);
		
		attribute = m_XmlDoc.CreateAttribute(XmlConstants.Bonuses.AdventureTag + XmlConstants.Bonuses.Bomb);
		attribute.Value = "0";
		node.Attributes.Append(attribute);
		
		attribute = m_XmlDoc.CreateAttribute(XmlConstants.Bonuses.AdventureTag + XmlConstants.Bonuses.Shuffle);
		attribute.Value = "0";
		node.Attributes.Append(attribute);
		
		attribute = m_XmlDoc.CreateAttribute(XmlConstants.Bonuses.AdventureTag + XmlConstants.Bonuses.Metheor);
		attribute.Value = "0";
		node.Attributes.Append(attribute);
		
		attribute = m_XmlDoc.CreateAttribute(XmlConstants.Bonuses.RelaxationTag + XmlConstants.Bonuses.Axe);
		attribute.Value = "0";
		node.Attributes.Append(attribute);
		
		attribute = m_XmlDoc.CreateAttribute(XmlConstants.Bonuses.RelaxationTag + XmlConstants.Bonuses.Time);
		attribute.Value = "0";
		node.Attributes.Append(attribute);
		
		attribute = m_XmlDoc.CreateAttribute(XmlConstants.Bonuses.RelaxationTag + XmlConstants.Bonuses.Brush);
		attribute.Value = "0";
		node.Attributes.Append(attribute);
		
		attribute = m_XmlDoc.CreateAttribute(XmlConstants.Bonuses.RelaxationTag + XmlConstants.Bonuses.TNT);
		attribute.Value = "0";
		node.Attributes.Append(attribute);
		
		attribute = m_XmlDoc.CreateAttribute(XmlConstants.Bonuses.RelaxationTag + XmlConstants.Bonuses.Rocket);
		attribute.Value = "0";
		node.Attributes.Append(attribute);
		
		attribute = m_XmlDoc.CreateAttribute(XmlConstants.Bonuses.RelaxationTag + XmlConstants.Bonuses.Bomb);
		attribute.Value = "0";
		node.Attributes.Append(attribute);
		
		attribute = m_XmlDoc.CreateAttribute(XmlConstants.Bonuses.RelaxationTag + XmlConstants.Bonuses.Shuffle);
		attribute.Value = "0";
		node.Attributes.Append(attribute);
		
		attribute = m_XmlDoc.CreateAttribute(XmlConstants.Bonuses.RelaxationTag + XmlConstants.Bonuses.Metheor);
		attribute.Value = "0";
		node.Attributes.Append(attribute);
		
		return node;
	}
	
	/// <summary>
	/// Uses built-in defaults when the profiles file on disk holds no player yet, and otherwise
	/// copies the current settings held by MainGameController.
	/// </summary>
	XmlNode AddSettingsNode()
	{
		XmlNode node = m_XmlDoc.CreateElement(XmlConstants.Settings.SettingsXmlNodeName);
		
		XmlAttribute attribute = m_XmlDoc.CreateAttribute(XmlConstants.Settings.MusicVolume);
		// Volumes are written with the invariant culture, so they always use a dot as the decimal
		// separator and GetSettingsData can parse them back on machines whose locale uses a comma.
		// IsEmpty is called once per attribute, and each call reads the file again.
		attribute.Value = IsEmpty() ? "0.5" : MainGameController.Instance.sData.MusicVolume.ToString(CultureInfo.InvariantCulture);
		node.Attributes.Append(attribute);
		
		attribute = m_XmlDoc.CreateAttribute(XmlConstants.Settings.SoundVolume);
		attribute.Value = IsEmpty() ? "0.7": MainGameController.Instance.sData.SoundVolume.ToString(CultureInfo.InvariantCulture);
		node.Attributes.Append(attribute);
		
		attribute = m_XmlDoc.CreateAttribute(XmlConstants.Settings.NaturalSoundVolume);
		attribute.Value = IsEmpty() ? "0.5" : MainGameController.Instance.sData.NatiralSoundVolume.ToString(CultureInfo.InvariantCulture);
		node.Attributes.Append(attribute);
		
		attribute = m_XmlDoc.CreateAttribute(XmlConstants.Settings.NiceCursor);
		// The nested conditional turns the bool into the TRUE or FALSE constant, the only two
		// values GetSettingsData tests for.
		attribute.Value = IsEmpty() ? XmlConstants.TRUE : (MainGameController.Instance.sData.NiceCursor ? XmlConstants.TRUE : XmlConstants.FALSE);
		node.Attributes.Append(attribute);
		
		
		attribute = m_XmlDoc.CreateAttribute(XmlConstants.Settings.ShowHint);
		attribute.Value = IsEmpty() ? XmlConstants.TRUE :  (MainGameController.Instance.sData.ShowHints ? XmlConstants.TRUE : XmlConstants.FALSE);
		node.Attributes.Append(attribute);
		
		return node;
	}
	
	/// <summary>
	/// Streams the profiles file and returns true when it holds no Player element. It keeps reading
	/// to the end even after a player is found.
	/// </summary>
	public bool IsEmpty()
	{
		bool ret = true;
		// The file must exist; when it is missing, the first Read throws.
		XmlTextReader textReader = new XmlTextReader(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + m_PathToFile);
		textReader.XmlResolver = null;
		// Read until end of file
		while (textReader.Read())
		{
			if (textReader.IsStartElement(XmlConstants.Player.PlayerXmlNodeName))
			{
				ret = false;
			}
		}
		// Closing releases the file handle, so a later Save to the same path can open the file for
		// writing.
		textReader.Close(); 
		return ret;
	}
	
	
	
	/// <summary>
	/// Fills a PlayerData from the first active player's attributes and trophy flags. It returns
	/// null when no player is active or the active player has no trophy element.
	/// </summary>
	public static PlayerData GetActivePlayerData()
	{
		PlayerData pData = new PlayerData();
		m_XmlDoc.Load(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + m_PathToFile);
		XmlNodeList playersNodeList = m_XmlDoc.SelectNodes(XmlConstants.RootProfilesNode + "/" + XmlConstants.Player.PlayerXmlNodeName);
		for(int i = 0; i < playersNodeList.Count; i++)
		{			
			XmlNode playerNode = playersNodeList.Item(i);
			XmlNode  activeItem = playerNode.Attributes.GetNamedItem(XmlConstants.Player.Active);
			
			if(activeItem.Value == XmlConstants.TRUE)
			{
				// GetNamedItem returns null for a missing attribute, so a profile without any of
				// these attributes throws a NullReferenceException; Convert.ToInt32 throws on
				// non-numeric text.
				pData.name = playerNode.Attributes.GetNamedItem(XmlConstants.Player.Name).Value.ToString();
				pData.a_currentChapter = System.Convert.ToInt32(playerNode.Attributes.GetNamedItem(XmlConstants.Player.AdventureCurrentChapter).Value);
				pData.a_currentLevel = System.Convert.ToInt32(playerNode.Attributes.GetNamedItem(XmlConstants.Player.AdventureCurrentLevel).Value);
				pData.a_currentLevelName = playerNode.Attributes.GetNamedItem(XmlConstants.Player.AdventureCurrentLevelName).Value.ToString();
				pData.a_maxChapter = System.Convert.ToInt32(playerNode.Attributes.GetNamedItem(XmlConstants.Player.AdventureMaxChapter).Value);
				pData.a_maxLevel = System.Convert.ToInt32(playerNode.Attributes.GetNamedItem(XmlConstants.Player.AdventureMaxLevel).Value);
				pData.a_Score = System.Convert.ToInt32(playerNode.Attributes.GetNamedItem(XmlConstants.Player.AdventureScore).Value);
				
				pData.r_currentChapter = System.Convert.ToInt32(playerNode.Attributes.GetNamedItem(XmlConstants.Player.RelaxCurrentChapter).Value);
				pData.r_currentLevel = System.Convert.ToInt32(playerNode.Attributes.GetNamedItem(XmlConstants.Player.RelaxCurrentLevel).Value);
				pData.r_currentLevelName = playerNode.Attributes.GetNamedItem(XmlConstants.Player.RelaxCurrentLevelName).Value.ToString();
				pData.r_maxChapter = System.Convert.ToInt32(playerNode.Attributes.GetNamedItem(XmlConstants.Player.RelaxMaxChapter).Value);
				pData.r_maxLevel = System.Convert.ToInt32(playerNode.Attributes.GetNamedItem(XmlConstants.Player.RelaxMaxLevel).Value);
				pData.r_Score = System.Convert.ToInt32(playerNode.Attributes.GetNamedItem(XmlConstants.Player.RelaxScore).Value);
				
				// This writes straight into the controller as a side effect, and it happens even
				// when the method goes on to return null for lack of a trophy element.
				MainGameController.Instance.puzzleLevel = System.Convert.ToInt32(playerNode.Attributes.GetNamedItem(XmlConstants.Player.PuzzlesLevel).Value);
				XmlNodeList chNodeList = playerNode.ChildNodes;
				for(int j = 0; j < chNodeList.Count; j++)
				{
					XmlNode chNode = chNodeList.Item(j);
					if(chNode.Name == XmlConstants.Trophy.TrophyXmlNodeName)
					{
						// A flag becomes true only when its text equals XmlConstants.TRUE exactly;
						// any other value, including a numeric one, reads as false.
						pData.ThreeTimesOneColor = chNode.Attributes.GetNamedItem(XmlConstants.Trophy.ThreeTimesOneColor).Value == XmlConstants.TRUE ? true : false;
						pData.FiveTimesOneColor = chNode.Attributes.GetNamedItem(XmlConstants.Trophy.FiveTimesOneColor).Value == XmlConstants.TRUE ? true : false;
						pData.FiveTimesTothem = chNode.Attributes.GetNamedItem(XmlConstants.Trophy.FiveTimesTothem).Value == XmlConstants.TRUE ? true : false;
						pData.Points250k = chNode.Attributes.GetNamedItem(XmlConstants.Trophy.Points250k).Value == XmlConstants.TRUE ? true : false;
						pData.Points500k = chNode.Attributes.GetNamedItem(XmlConstants.Trophy.Points500k).Value == XmlConstants.TRUE ? true : false;
						pData.Points1kk = chNode.Attributes.GetNamedItem(XmlConstants.Trophy.Points1kk).Value == XmlConstants.TRUE ? true : false;
						pData.Combo10PerMove = chNode.Attributes.GetNamedItem(XmlConstants.Trophy.Combo10PerMove).Value == XmlConstants.TRUE ? true : false;
						pData.Combo15PerMove = chNode.Attributes.GetNamedItem(XmlConstants.Trophy.Combo15PerMove).Value == XmlConstants.TRUE ? true : false;
						pData.Left10s = chNode.Attributes.GetNamedItem(XmlConstants.Trophy.Left10s).Value == XmlConstants.TRUE ? true : false;
						pData.AllGadgetsActive = chNode.Attributes.GetNamedItem(XmlConstants.Trophy.AllGadgetsActive).Value == XmlConstants.TRUE ? true : false;
						pData.FinishedGame = chNode.Attributes.GetNamedItem(XmlConstants.Trophy.FinishedGame).Value == XmlConstants.TRUE ? true : false;
						
						// The return sits inside the trophy branch, so the method succeeds only
						// after it finds that child.
						return pData;
					}
				}
				
				
			}
		}
		return null;
	}
	
	/// <summary>
	/// Reads the fifteen tutorial flags of the first active player into a new TutorialsData, or
	/// returns null when no player is active or that player has no tutorials element.
	/// </summary>
	public static TutorialsData GetTutorialsData()
	{
		TutorialsData data = new TutorialsData();
		m_XmlDoc.Load(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + m_PathToFile);
		XmlNodeList playersNodeList = m_XmlDoc.SelectNodes(XmlConstants.RootProfilesNode + "/" + XmlConstants.Player.PlayerXmlNodeName);
		for(int i = 0; i < playersNodeList.Count; i++)
		{			
			XmlNode playerNode = playersNodeList.Item(i);
			XmlNode  activeItem = playerNode.Attributes.GetNamedItem(XmlConstants.Player.Active);
			
			if(activeItem.Value == XmlConstants.TRUE)
			{
				XmlNodeList chNodeList = playerNode.ChildNodes;
				for(int j = 0; j < chNodeList.Count; j++)
				{
					XmlNode chNode = chNodeList.Item(j);
					if(chNode.Name == XmlConstants.Tutorials.TutorialsNodeName)
					{
						data.tut0 = chNode.Attributes.GetNamedItem("T0").Value == XmlConstants.TRUE ? true : false;
						data.tut1 = chNode.Attributes.GetNamedItem("T1").Value == XmlConstants.TRUE ? true : false;
						data.tut2 = chNode.Attributes.GetNamedItem("T2").Value == XmlConstants.TRUE ? true : false;
						data.tut3 = chNode.Attributes.GetNamedItem("T3").Value == XmlConstants.TRUE ? true : false;
						data.tut4 = chNode.Attributes.GetNamedItem("T4").Value == XmlConstants.TRUE ? true : false;
						data.tut5 = chNode.Attributes.GetNamedItem("T5").Value == XmlConstants.TRUE ? true : false;
						data.tut6 = chNode.Attributes.GetNamedItem("T6").Value == XmlConstants.TRUE ? true : false;
						data.tut7 = chNode.Attributes.GetNamedItem("T7").Value == XmlConstants.TRUE ? true : false;
						data.tut8 = chNode.Attributes.GetNamedItem("T8").Value == XmlConstants.TRUE ? true : false;
						data.tut9 = chNode.Attributes.GetNamedItem("T9").Value == XmlConstants.TRUE ? true : false;
						data.tut10 = chNode.Attributes.GetNamedItem("T10").Value == XmlConstants.TRUE ? true : false;
						data.tut11 = chNode.Attributes.GetNamedItem("T11").Value == XmlConstants.TRUE ? true : false;
						data.tut12 = chNode.Attributes.GetNamedItem("T12").Value == XmlConstants.TRUE ? true : false;
						data.tut13 = chNode.Attributes.GetNamedItem("T13").Value == XmlConstants.TRUE ? true : false;
						data.tut14 = chNode.Attributes.GetNamedItem("T14").Value == XmlConstants.TRUE ? true : false;
						
						return data;
					}
				}
				
				
			}
		}
		return null;
	}
	
	/// <summary>
	/// Copies MainGameController's tutorial flags into the first active player's tutorials element
	/// and saves. When no player is active or the element is missing, nothing is written.
	/// </summary>
	public static void SetTutorialsData()
	{
		TutorialsData data = MainGameController.Instance.tutorialData;
		m_XmlDoc.Load(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + m_PathToFile);
		XmlNodeList playersNodeList = m_XmlDoc.SelectNodes(XmlConstants.RootProfilesNode + "/" + XmlConstants.Player.PlayerXmlNodeName);
		for(int i = 0; i < playersNodeList.Count; i++)
		{			
			XmlNode playerNode = playersNodeList.Item(i);
			XmlNode  activeItem = playerNode.Attributes.GetNamedItem(XmlConstants.Player.Active);
			
			if(activeItem.Value == XmlConstants.TRUE)
			{
				XmlNodeList chNodeList = playerNode.ChildNodes;
				for(int j = 0; j < chNodeList.Count; j++)
				{
					XmlNode chNode = chNodeList.Item(j);
					if(chNode.Name == XmlConstants.Tutorials.TutorialsNodeName)
					{
						chNode.Attributes.GetNamedItem("T0").Value = data.tut0 ? XmlConstants.TRUE : XmlConstants.FALSE;
						chNode.Attributes.GetNamedItem("T1").Value = data.tut1 ? XmlConstants.TRUE : XmlConstants.FALSE;
						chNode.Attributes.GetNamedItem("T2").Value = data.tut2 ? XmlConstants.TRUE : XmlConstants.FALSE;
						chNode.Attributes.GetNamedItem("T3").Value = data.tut3 ? XmlConstants.TRUE : XmlConstants.FALSE;
						chNode.Attributes.GetNamedItem("T4").Value = data.tut4 ? XmlConstants.TRUE : XmlConstants.FALSE;
						chNode.Attributes.GetNamedItem("T5").Value = data.tut5 ? XmlConstants.TRUE : XmlConstants.FALSE;
						chNode.Attributes.GetNamedItem("T6").Value = data.tut6 ? XmlConstants.TRUE : XmlConstants.FALSE;
						chNode.Attributes.GetNamedItem("T7").Value = data.tut7 ? XmlConstants.TRUE : XmlConstants.FALSE;
						chNode.Attributes.GetNamedItem("T8").Value = data.tut8 ? XmlConstants.TRUE : XmlConstants.FALSE;
						chNode.Attributes.GetNamedItem("T9").Value = data.tut9 ? XmlConstants.TRUE : XmlConstants.FALSE;
						chNode.Attributes.GetNamedItem("T10").Value = data.tut10 ? XmlConstants.TRUE : XmlConstants.FALSE;
						chNode.Attributes.GetNamedItem("T11").Value = data.tut11 ? XmlConstants.TRUE : XmlConstants.FALSE;
						chNode.Attributes.GetNamedItem("T12").Value = data.tut12 ? XmlConstants.TRUE : XmlConstants.FALSE;
						chNode.Attributes.GetNamedItem("T13").Value = data.tut13 ? XmlConstants.TRUE : XmlConstants.FALSE;
						chNode.Attributes.GetNamedItem("T14").Value = data.tut14 ? XmlConstants.TRUE : XmlConstants.FALSE;
						
						m_XmlDoc.Save(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + m_PathToFile);
						return;
					}
				}
				
				
			}
		}
	}
	
	/// <summary>
	/// Builds one entry for each row in the score table, holding the name and both scores and
	/// marking as active only the live row whose name matches the active profile. The first line
	/// throws when GetActivePlayerData returns null, because player.name is then read from null.
	/// </summary>
	public List<PlayerData> GetPlayerScoreList()
	{
		PlayerData player = GetActivePlayerData();
		string playerName = player.name;
		List<PlayerData> scorePlayerList = new List<PlayerData>();
		
		// The table is streamed with its own reader and never loaded into m_XmlDoc, so the shared
		// document still holds the profiles file that GetActivePlayerData loaded.
		XmlTextReader textReader = new XmlTextReader(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + m_PathToScoresFile);
		textReader.XmlResolver = null;
		// Read until end of file
		while (textReader.Read())  
		{
			if (textReader.IsStartElement(XmlConstants.Player.PlayerXmlNodeName))
			{
				player = new PlayerData();
				player.name = textReader.GetAttribute(XmlConstants.Player.Name);
				// Convert.ToInt32 returns 0 for a null string, so a row missing a score attribute
				// reads as 0 rather than throwing.
				player.a_Score = Convert.ToInt32(textReader.GetAttribute(XmlConstants.Player.AdventureScore));
				player.r_Score = Convert.ToInt32(textReader.GetAttribute(XmlConstants.Player.RelaxScore));
				
				// Rows marked deleted stay in the list with isActive false, so a removed player's
				// score still appears; only a live row with the active name is flagged.
				if(textReader.GetAttribute(XmlConstants.Player.IsDeleted) == XmlConstants.FALSE && player.name == playerName)
				{
					player.isActive = true;
				}
				else
				{
					player.isActive = false;
				}
				
				scorePlayerList.Add(player);
			}
		}
		
		textReader.Close();       
		return scorePlayerList;
	}
	
	/// <summary>
	/// Lists the Name attribute of every Player element in the profiles file in document order; an
	/// element without a name adds null to the list.
	/// </summary>
	public static List<string> GetPlayersList()
	{
		XmlTextReader textReader = new XmlTextReader(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + m_PathToFile);
		textReader.XmlResolver = null;
		List<string> list = new List<string>();
		// Read until end of file
		while (textReader.Read())  
		{
			if (textReader.IsStartElement(XmlConstants.Player.PlayerXmlNodeName))
			{
				list.Add(textReader.GetAttribute(XmlConstants.Player.Name));
			}
		}
		textReader.Close();       
		return list;
	}
	
	/// <summary>
	/// Reads the first active player's settings; when no player is active or the settings element
	/// is missing, it returns a SettingsData with its default values instead of null.
	/// </summary>
	public SettingsData GetSettingsData()
	{
		
		SettingsData data = new SettingsData();
		m_XmlDoc.Load(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + m_PathToFile);
		XmlNodeList playersNodeList = m_XmlDoc.SelectNodes(XmlConstants.RootProfilesNode + "/" + XmlConstants.Player.PlayerXmlNodeName);
		for(int i = 0; i < playersNodeList.Count; i++)
		{			
			XmlNode playerNode = playersNodeList.Item(i);
			XmlNode  activeItem = playerNode.Attributes.GetNamedItem(XmlConstants.Player.Active);
			
			if(activeItem.Value == XmlConstants.TRUE)
			{
				XmlNodeList chNodeList = playerNode.ChildNodes;
				for(int j = 0; j < chNodeList.Count; j++)
				{
					XmlNode chNode = chNodeList.Item(j);
					if(chNode.Name == XmlConstants.Settings.SettingsXmlNodeName)
					{
						
						// Only the exact TRUE text turns a flag on; any other value turns it off.
						if(chNode.Attributes.GetNamedItem(XmlConstants.Settings.NiceCursor).Value == XmlConstants.TRUE)
						{
							data.NiceCursor = true;
						}
						else
						{
							data.NiceCursor = false;
						}
						
						if(chNode.Attributes.GetNamedItem(XmlConstants.Settings.ShowHint).Value == XmlConstants.TRUE)
						{
							data.ShowHints = true;
						}
						else
						{
							data.ShowHints = false;
						}
						
						// Invariant-culture parsing matches how AddSettingsNode and
						// SetSettingsData write the volumes, so "0.5" parses correctly on any
						// locale. Single.Parse throws on empty or malformed text.
						data.MusicVolume = Single.Parse(chNode.Attributes.GetNamedItem(XmlConstants.Settings.MusicVolume).Value, CultureInfo.InvariantCulture);
						data.SoundVolume = Single.Parse(chNode.Attributes.GetNamedItem(XmlConstants.Settings.SoundVolume).Value, CultureInfo.InvariantCulture);
						data.NatiralSoundVolume = Single.Parse(chNode.Attributes.GetNamedItem(XmlConstants.Settings.NaturalSoundVolume).Value, CultureInfo.InvariantCulture);
						return data;
					}
				}
			}
			
		}
		return data;
	}
	
	/// <summary>
	/// Reads the eight bonus counts for the current mode of the first active player, using the
	/// adventure prefix when playWithTime is true and the relaxation prefix otherwise. It returns a
	/// default BonusesData when nothing is found.
	/// </summary>
	public BonusesData GetBonusesData()
	{
		BonusesData data = new BonusesData();
		m_XmlDoc.Load(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + m_PathToFile);
		XmlNodeList playersNodeList = m_XmlDoc.SelectNodes(XmlConstants.RootProfilesNode + "/" + XmlConstants.Player.PlayerXmlNodeName);
		for(int i = 0; i < playersNodeList.Count; i++)
		{			
			XmlNode playerNode = playersNodeList.Item(i);
			XmlNode  activeItem = playerNode.Attributes.GetNamedItem(XmlConstants.Player.Active);
			
			if(activeItem.Value == XmlConstants.TRUE)
			{
				XmlNodeList chNodeList = playerNode.ChildNodes;
				for(int j = 0; j < chNodeList.Count; j++)
				{
					XmlNode chNode = chNodeList.Item(j);
					if(chNode.Name == XmlConstants.Bonuses.BonusesXmlNodeName)
					{
						if(MainGameController.Instance.playWithTime)
						{
							// int.Parse throws when a counter holds non-numeric text; a missing
							// attribute throws through the null node.
							data.Axe = int.Parse(chNode.Attributes.GetNamedItem(XmlConstants.Bonuses.AdventureTag + XmlConstants.Bonuses.Axe).Value);
							data.Time = int.Parse(chNode.Attributes.GetNamedItem(XmlConstants.Bonuses.AdventureTag + XmlConstants.Bonuses.Time).Value);
							data.Brush = int.Parse(chNode.Attributes.GetNamedItem(XmlConstants.Bonuses.AdventureTag + XmlConstants.Bonuses.Brush).Value);
							data.TNT = int.Parse(chNode.Attributes.GetNamedItem(XmlConstants.Bonuses.AdventureTag + XmlConstants.Bonuses.TNT).Value);
							data.Rocket = int.Parse(chNode.Attributes.GetNamedItem(XmlConstants.Bonuses.AdventureTag + XmlConstants.Bonuses.Rocket).Value);
							data.Bomb = int.Parse(chNode.Attributes.GetNamedItem(XmlConstants.Bonuses.AdventureTag + XmlConstants.Bonuses.Bomb).Value);
							data.Shuffle = int.Parse(chNode.Attributes.GetNamedItem(XmlConstants.Bonuses.AdventureTag + XmlConstants.Bonuses.Shuffle).Value);
							data.Metheor = int.Parse(chNode.Attributes.GetNamedItem(XmlConstants.Bonuses.AdventureTag + XmlConstants.Bonuses.Metheor).Value);
							return data;
						}
						else
						{
							data.Axe = int.Parse(chNode.Attributes.GetNamedItem(XmlConstants.Bonuses.RelaxationTag + XmlConstants.Bonuses.Axe).Value);
							data.Time = int.Parse(chNode.Attributes.GetNamedItem(XmlConstants.Bonuses.RelaxationTag + XmlConstants.Bonuses.Time).Value);
							data.Brush = int.Parse(chNode.Attributes.GetNamedItem(XmlConstants.Bonuses.RelaxationTag + XmlConstants.Bonuses.Brush).Value);
							data.TNT = int.Parse(chNode.Attributes.GetNamedItem(XmlConstants.Bonuses.RelaxationTag + XmlConstants.Bonuses.TNT).Value);
							data.Rocket = int.Parse(chNode.Attributes.GetNamedItem(XmlConstants.Bonuses.RelaxationTag + XmlConstants.Bonuses.Rocket).Value);
							data.Bomb = int.Parse(chNode.Attributes.GetNamedItem(XmlConstants.Bonuses.RelaxationTag + XmlConstants.Bonuses.Bomb).Value);
							data.Shuffle = int.Parse(chNode.Attributes.GetNamedItem(XmlConstants.Bonuses.RelaxationTag + XmlConstants.Bonuses.Shuffle).Value);
							data.Metheor = int.Parse(chNode.Attributes.GetNamedItem(XmlConstants.Bonuses.RelaxationTag + XmlConstants.Bonuses.Metheor).Value);
							return data;
						}
						
						
					}
				}
			}
			
		}
		return data;
	}
	
	/// <summary>
	/// Writes the eight counts of data into the current mode's counters for the first active
	/// player; the other mode's counters are left unchanged. The file is saved only when the
	/// bonuses element is found.
	/// </summary>
	public void SetBonusesData(BonusesData data)
	{
		m_XmlDoc.Load(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + m_PathToFile);
		XmlNodeList playersNodeList = m_XmlDoc.SelectNodes(XmlConstants.RootProfilesNode + "/" + XmlConstants.Player.PlayerXmlNodeName);
		for(int i = 0; i < playersNodeList.Count; i++)
		{			
			XmlNode playerNode = playersNodeList.Item(i);
			XmlNode  activeItem = playerNode.Attributes.GetNamedItem(XmlConstants.Player.Active);
			
			if(activeItem.Value == XmlConstants.TRUE)
			{
				XmlNodeList chNodeList = playerNode.ChildNodes;
				for(int j = 0; j < chNodeList.Count; j++)
				{
					XmlNode chNode = chNodeList.Item(j);
					if(chNode.Name == XmlConstants.Bonuses.BonusesXmlNodeName)
					{
						if(MainGameController.Instance.playWithTime)
						{
							chNode.Attributes.GetNamedItem(XmlConstants.Bonuses.AdventureTag + XmlConstants.Bonuses.Axe).Value = data.Axe.ToString();
							chNode.Attributes.GetNamedItem(XmlConstants.Bonuses.AdventureTag + XmlConstants.Bonuses.Time).Value = data.Time.ToString();
							chNode.Attributes.GetNamedItem(XmlConstants.Bonuses.AdventureTag + XmlConstants.Bonuses.Brush).Value = data.Brush.ToString();
							chNode.Attributes.GetNamedItem(XmlConstants.Bonuses.AdventureTag + XmlConstants.Bonuses.TNT).Value = data.TNT.ToString();
							chNode.Attributes.GetNamedItem(XmlConstants.Bonuses.AdventureTag + XmlConstants.Bonuses.Rocket).Value = data.Rocket.ToString();
							chNode.Attributes.GetNamedItem(XmlConstants.Bonuses.AdventureTag + XmlConstants.Bonuses.Bomb).Value = data.Bomb.ToString();
							chNode.Attributes.GetNamedItem(XmlConstants.Bonuses.AdventureTag + XmlConstants.Bonuses.Shuffle).Value = data.Shuffle.ToString();
							chNode.Attributes.GetNamedItem(XmlConstants.Bonuses.AdventureTag + XmlConstants.Bonuses.Metheor).Value = data.Metheor.ToString();
							m_XmlDoc.Save(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + m_PathToFile);
							return;
						}
						else
						{
							chNode.Attributes.GetNamedItem(XmlConstants.Bonuses.RelaxationTag + XmlConstants.Bonuses.Axe).Value = data.Axe.ToString();
							chNode.Attributes.GetNamedItem(XmlConstants.Bonuses.RelaxationTag + XmlConstants.Bonuses.Time).Value = data.Time.ToString();
							chNode.Attributes.GetNamedItem(XmlConstants.Bonuses.RelaxationTag + XmlConstants.Bonuses.Brush).Value = data.Brush.ToString();
							chNode.Attributes.GetNamedItem(XmlConstants.Bonuses.RelaxationTag + XmlConstants.Bonuses.TNT).Value = data.TNT.ToString();
							chNode.Attributes.GetNamedItem(XmlConstants.Bonuses.RelaxationTag + XmlConstants.Bonuses.Rocket).Value = data.Rocket.ToString();
							chNode.Attributes.GetNamedItem(XmlConstants.Bonuses.RelaxationTag + XmlConstants.Bonuses.Bomb).Value = data.Bomb.ToString();
							chNode.Attributes.GetNamedItem(XmlConstants.Bonuses.RelaxationTag + XmlConstants.Bonuses.Shuffle).Value = data.Shuffle.ToString();
							chNode.Attributes.GetNamedItem(XmlConstants.Bonuses.RelaxationTag + XmlConstants.Bonuses.Metheor).Value = data.Metheor.ToString();
							m_XmlDoc.Save(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + m_PathToFile);
							return;
						}
						
						
					}
				}
			}
			
		}
		
		
	}
	
	/// <summary>
	/// Writes the given settings into the first active player's settings element, converting flags
	/// to TRUE or FALSE and volumes to invariant-culture text.
	/// </summary>
	public void SetSettingsData(SettingsData data)
	{
		m_XmlDoc.Load(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + m_PathToFile);
		XmlNodeList playersNodeList = m_XmlDoc.SelectNodes(XmlConstants.RootProfilesNode + "/" + XmlConstants.Player.PlayerXmlNodeName);
		for(int i = 0; i < playersNodeList.Count; i++)
		{			
			XmlNode playerNode = playersNodeList.Item(i);
			XmlNode  activeItem = playerNode.Attributes.GetNamedItem(XmlConstants.Player.Active);
			
			if(activeItem.Value == XmlConstants.TRUE)
			{
				XmlNodeList chNodeList = playerNode.ChildNodes;
				for(int j = 0; j < chNodeList.Count; j++)
				{
					XmlNode chNode = chNodeList.Item(j);
					if(chNode.Name == XmlConstants.Settings.SettingsXmlNodeName)
					{
						chNode.Attributes.GetNamedItem(XmlConstants.Settings.NiceCursor).Value = data.NiceCursor? XmlConstants.TRUE : XmlConstants.FALSE;
						chNode.Attributes.GetNamedItem(XmlConstants.Settings.ShowHint).Value = data.ShowHints? XmlConstants.TRUE : XmlConstants.FALSE;
						
						chNode.Attributes.GetNamedItem(XmlConstants.Settings.MusicVolume).Value = data.MusicVolume.ToString(CultureInfo.InvariantCulture);
						chNode.Attributes.GetNamedItem(XmlConstants.Settings.SoundVolume).Value = data.SoundVolume.ToString(CultureInfo.InvariantCulture);
						chNode.Attributes.GetNamedItem(XmlConstants.Settings.NaturalSoundVolume).Value = data.NatiralSoundVolume.ToString(CultureInfo.InvariantCulture);
						m_XmlDoc.Save(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + m_PathToFile);
						return;
					}
				}
			}
			
		}
		
		// Reached when no active player or settings element was found; it saves the just-loaded
		// document unchanged.
		m_XmlDoc.Save(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + m_PathToFile);
		
	}
	
	
	/// <summary>
	/// Sets Active to TRUE on every player whose name equals the argument and to FALSE on all
	/// others. If nothing matches, no player stays active and the active-player readers return null
	/// or defaults. Names are compared ordinally and case-sensitively.
	/// </summary>
	public void SetActivePlayer(string name)
	{
		m_XmlDoc.Load(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + m_PathToFile);
		XmlNodeList playerNodesList = m_XmlDoc.SelectNodes(XmlConstants.RootProfilesNode + "/" + XmlConstants.Player.PlayerXmlNodeName);
		for(int i = 0; i < playerNodesList.Count; i++)
		{
			XmlNode parent = playerNodesList.Item(i);
			XmlNode  activeItem = parent.Attributes.GetNamedItem(XmlConstants.Player.Active);
			// Every match is marked, so two profiles with the same name both become active, and
			// readers then use the first in document order.
			if(parent.Attributes.GetNamedItem(XmlConstants.Player.Name).Value == name)
			{
				activeItem.Value = XmlConstants.TRUE;
			}
			else
			{
				activeItem.Value = XmlConstants.FALSE;
			}
		}
		
		m_XmlDoc.Save(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + m_PathToFile);
	}
	
	/// <summary>
	/// Saves the controller's progress for the player with the given name. gameMode true writes the
	/// adventure attributes and false writes the relax ones; both write the puzzle level and the
	/// trophy flags. The player is found by name, not by the Active flag.
	/// </summary>
	public static void SetActivePlayerData(string name, bool gameMode)
	{
		m_XmlDoc.Load(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + m_PathToFile);
		XmlNodeList playerNodesList = m_XmlDoc.SelectNodes(XmlConstants.RootProfilesNode + "/" + XmlConstants.Player.PlayerXmlNodeName);
		for(int i = 0; i < playerNodesList.Count; i++)
		{
			XmlNode parent = playerNodesList.Item(i);
			
			// The outer loop does not stop at a match, so every profile with this name receives
			// the same values.
			if(parent.Attributes.GetNamedItem(XmlConstants.Player.Name).Value == name)
			{
				if(gameMode)
				{
					parent.Attributes.GetNamedItem(XmlConstants.Player.PuzzlesLevel).Value = MainGameController.Instance.puzzleLevel.ToString();
					parent.Attributes.GetNamedItem(XmlConstants.Player.AdventureScore).Value = MainGameController.Instance.score.ToString();
					parent.Attributes.GetNamedItem(XmlConstants.Player.AdventureCurrentLevel).Value = MainGameController.Instance.currentLevel.ToString();
					parent.Attributes.GetNamedItem(XmlConstants.Player.AdventureCurrentChapter).Value = MainGameController.Instance.currentChapter.ToString();
					parent.Attributes.GetNamedItem(XmlConstants.Player.AdventureMaxLevel).Value = MainGameController.Instance.maxLevel.ToString();
					parent.Attributes.GetNamedItem(XmlConstants.Player.AdventureMaxChapter).Value = MainGameController.Instance.maxChapter.ToString();
					XmlNodeList chNodeList = parent.ChildNodes;
					for(int j = 0; j < chNodeList.Count; j++)
					{
						XmlNode chNode = chNodeList.Item(j);
						if(chNode.Name == XmlConstants.Trophy.TrophyXmlNodeName)
						{
							// Convert.ToInt16 on a bool gives 1 or 0, so these trophy attributes
							// are stored as "1" or "0" text.
							chNode.Attributes.GetNamedItem(XmlConstants.Trophy.ThreeTimesOneColor).Value = Convert.ToInt16(MainGameController.Instance.player.ThreeTimesOneColor).ToString();
							chNode.Attributes.GetNamedItem(XmlConstants.Trophy.FiveTimesOneColor).Value = Convert.ToInt16(MainGameController.Instance.player.FiveTimesOneColor).ToString();
							chNode.Attributes.GetNamedItem(XmlConstants.Trophy.FiveTimesTothem).Value = Convert.ToInt16(MainGameController.Instance.player.FiveTimesTothem).ToString();
							chNode.Attributes.GetNamedItem(XmlConstants.Trophy.Points250k).Value = Convert.ToInt16(MainGameController.Instance.player.Points250k).ToString();
							chNode.Attributes.GetNamedItem(XmlConstants.Trophy.Points500k).Value = Convert.ToInt16(MainGameController.Instance.player.Points500k).ToString();
							chNode.Attributes.GetNamedItem(XmlConstants.Trophy.Points1kk).Value = Convert.ToInt16(MainGameController.Instance.player.Points1kk).ToString();
							chNode.Attributes.GetNamedItem(XmlConstants.Trophy.Combo10PerMove).Value = Convert.ToInt16(MainGameController.Instance.player.Combo10PerMove).ToString();
							chNode.Attributes.GetNamedItem(XmlConstants.Trophy.Combo15PerMove).Value = Convert.ToInt16(MainGameController.Instance.player.Combo15PerMove).ToString();
							chNode.Attributes.GetNamedItem(XmlConstants.Trophy.Left10s).Value = Convert.ToInt16(MainGameController.Instance.player.Left10s).ToString();
							chNode.Attributes.GetNamedItem(XmlConstants.Trophy.AllGadgetsActive).Value = Convert.ToInt16(MainGameController.Instance.player.AllGadgetsActive).ToString();
							chNode.Attributes.GetNamedItem(XmlConstants.Trophy.FinishedGame).Value = Convert.ToInt16(MainGameController.Instance.player.FinishedGame).ToString();
							// Only the first trophy element is updated before the search of
							// children stops.
							break;
						}
					}
					
					
					
				}
				else
				{
					parent.Attributes.GetNamedItem(XmlConstants.Player.PuzzlesLevel).Value = MainGameController.Instance.puzzleLevel.ToString();
					parent.Attributes.GetNamedItem(XmlConstants.Player.RelaxScore).Value = MainGameController.Instance.score.ToString();
					parent.Attributes.GetNamedItem(XmlConstants.Player.RelaxCurrentLevel).Value = MainGameController.Instance.currentLevel.ToString();
					parent.Attributes.GetNamedItem(XmlConstants.Player.RelaxCurrentChapter).Value = MainGameController.Instance.currentChapter.ToString();
					parent.Attributes.GetNamedItem(XmlConstants.Player.RelaxMaxLevel).Value = MainGameController.Instance.maxLevel.ToString();
					parent.Attributes.GetNamedItem(XmlConstants.Player.RelaxMaxChapter).Value = MainGameController.Instance.maxChapter.ToString();
					
					XmlNodeList chNodeList = parent.ChildNodes;
					for(int j = 0; j < chNodeList.Count; j++)
					{
						XmlNode chNode = chNodeList.Item(j);
						if(chNode.Name == XmlConstants.Trophy.TrophyXmlNodeName)
						{
							chNode.Attributes.GetNamedItem(XmlConstants.Trophy.ThreeTimesOneColor).Value = Convert.ToInt16(MainGameController.Instance.player.ThreeTimesOneColor).ToString();
							chNode.Attributes.GetNamedItem(XmlConstants.Trophy.FiveTimesOneColor).Value = Convert.ToInt16(MainGameController.Instance.player.FiveTimesOneColor).ToString();
							chNode.Attributes.GetNamedItem(XmlConstants.Trophy.FiveTimesTothem).Value = Convert.ToInt16(MainGameController.Instance.player.FiveTimesTothem).ToString();
							chNode.Attributes.GetNamedItem(XmlConstants.Trophy.Points250k).Value = Convert.ToInt16(MainGameController.Instance.player.Points250k).ToString();
							chNode.Attributes.GetNamedItem(XmlConstants.Trophy.Points500k).Value = Convert.ToInt16(MainGameController.Instance.player.Points500k).ToString();
							chNode.Attributes.GetNamedItem(XmlConstants.Trophy.Points1kk).Value = Convert.ToInt16(MainGameController.Instance.player.Points1kk).ToString();
							chNode.Attributes.GetNamedItem(XmlConstants.Trophy.Combo10PerMove).Value = Convert.ToInt16(MainGameController.Instance.player.Combo10PerMove).ToString();
							chNode.Attributes.GetNamedItem(XmlConstants.Trophy.Combo15PerMove).Value = Convert.ToInt16(MainGameController.Instance.player.Combo15PerMove).ToString();
							chNode.Attributes.GetNamedItem(XmlConstants.Trophy.Left10s).Value = Convert.ToInt16(MainGameController.Instance.player.Left10s).ToString();
							chNode.Attributes.GetNamedItem(XmlConstants.Trophy.AllGadgetsActive).Value = Convert.ToInt16(MainGameController.Instance.player.AllGadgetsActive).ToString();
							chNode.Attributes.GetNamedItem(XmlConstants.Trophy.FinishedGame).Value = Convert.ToInt16(MainGameController.Instance.player.FinishedGame).ToString();
							break;
						}
					}
				}
				
				
			}
			
		}
		
		// The profiles file is saved before SetScoreData runs, because that method loads the score
		// table into the same shared document.
		m_XmlDoc.Save(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + m_PathToFile);
		// SetScoreData picks the column from playWithTime, not from gameMode, so the score table
		// follows the controller's current mode.
		SetScoreData(name);
	}
	
	/// <summary>
	/// Copies the controller player's eleven trophy flags, as "1" or "0", into the first active
	/// player's trophy element and saves. Nothing is written when no player is active or the
	/// element is missing.
	/// </summary>
	public static void SetTrophyData()
	{
		m_XmlDoc.Load(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + m_PathToFile);
		XmlNodeList playerNodesList = m_XmlDoc.SelectNodes(XmlConstants.RootProfilesNode + "/" + XmlConstants.Player.PlayerXmlNodeName);
		for(int i = 0; i < playerNodesList.Count; i++)
		{
			XmlNode parent = playerNodesList.Item(i);
			if(parent.Attributes.GetNamedItem(XmlConstants.Player.Active).Value == XmlConstants.TRUE)
			{
				XmlNodeList chNodeList = parent.ChildNodes;
				for(int j = 0; j < chNodeList.Count; j++)
				{
					XmlNode chNode = chNodeList.Item(j);
					if(chNode.Name == XmlConstants.Trophy.TrophyXmlNodeName)
					{
						chNode.Attributes.GetNamedItem(XmlConstants.Trophy.ThreeTimesOneColor).Value = Convert.ToInt16(MainGameController.Instance.player.ThreeTimesOneColor).ToString();
						chNode.Attributes.GetNamedItem(XmlConstants.Trophy.FiveTimesOneColor).Value = Convert.ToInt16(MainGameController.Instance.player.FiveTimesOneColor).ToString();
						chNode.Attributes.GetNamedItem(XmlConstants.Trophy.FiveTimesTothem).Value = Convert.ToInt16(MainGameController.Instance.player.FiveTimesTothem).ToString();
						chNode.Attributes.GetNamedItem(XmlConstants.Trophy.Points250k).Value = Convert.ToInt16(MainGameController.Instance.player.Points250k).ToString();
						chNode.Attributes.GetNamedItem(XmlConstants.Trophy.Points500k).Value = Convert.ToInt16(MainGameController.Instance.player.Points500k).ToString();
						chNode.Attributes.GetNamedItem(XmlConstants.Trophy.Points1kk).Value = Convert.ToInt16(MainGameController.Instance.player.Points1kk).ToString();
						chNode.Attributes.GetNamedItem(XmlConstants.Trophy.Combo10PerMove).Value = Convert.ToInt16(MainGameController.Instance.player.Combo10PerMove).ToString();
						chNode.Attributes.GetNamedItem(XmlConstants.Trophy.Combo15PerMove).Value = Convert.ToInt16(MainGameController.Instance.player.Combo15PerMove).ToString();
						chNode.Attributes.GetNamedItem(XmlConstants.Trophy.Left10s).Value = Convert.ToInt16(MainGameController.Instance.player.Left10s).ToString();
						chNode.Attributes.GetNamedItem(XmlConstants.Trophy.AllGadgetsActive).Value = Convert.ToInt16(MainGameController.Instance.player.AllGadgetsActive).ToString();
						chNode.Attributes.GetNamedItem(XmlConstants.Trophy.FinishedGame).Value = Convert.ToInt16(MainGameController.Instance.player.FinishedGame).ToString();
						m_XmlDoc.Save(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + m_PathToFile);
						return;
						
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Resets one mode's progress for the first player with the given name. gameMode true zeroes
	/// the six adventure attributes and the bonus counters; false zeroes the six relax attributes
	/// and replaces the relax scores container with an empty one. The puzzle level and trophies are
	/// kept.
	/// </summary>
	public void PlayerBeginsNewGameData(string name, bool gameMode)
	{
		m_XmlDoc.Load(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + m_PathToFile);
		XmlNodeList playerNodesList = m_XmlDoc.SelectNodes(XmlConstants.RootProfilesNode + "/" + XmlConstants.Player.PlayerXmlNodeName);
		for(int i = 0; i < playerNodesList.Count; i++)
		{
			XmlNode parent = playerNodesList.Item(i);
			if(parent.Attributes.GetNamedItem(XmlConstants.Player.Name).Value == name)
			{
				if(gameMode)
				{
					parent.Attributes.GetNamedItem(XmlConstants.Player.AdventureScore).Value = "0";
					parent.Attributes.GetNamedItem(XmlConstants.Player.AdventureCurrentLevel).Value = "0";
					parent.Attributes.GetNamedItem(XmlConstants.Player.AdventureCurrentChapter).Value = "0";
					parent.Attributes.GetNamedItem(XmlConstants.Player.AdventureCurrentLevelName).Value = "0";
					parent.Attributes.GetNamedItem(XmlConstants.Player.AdventureMaxLevel).Value = "0";
					parent.Attributes.GetNamedItem(XmlConstants.Player.AdventureMaxChapter).Value = "0";
					
					// The controller's bonuses are replaced with a freshly constructed
					// BonusesData, whose default counts are then written to the file.
					MainGameController.Instance.bonuses = new BonusesData();
					// The save comes first because SetBonusesData reloads the file; without it the
					// zeroed adventure attributes would be lost.
					m_XmlDoc.Save(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + m_PathToFile);
					// SetBonusesData picks the counter prefix from playWithTime, not from
					// gameMode.
					SetBonusesData(MainGameController.Instance.bonuses);
				}
				else
				{
					parent.Attributes.GetNamedItem(XmlConstants.Player.RelaxScore).Value = "0";
					parent.Attributes.GetNamedItem(XmlConstants.Player.RelaxCurrentLevel).Value = "0";
					parent.Attributes.GetNamedItem(XmlConstants.Player.RelaxCurrentChapter).Value = "0";
					parent.Attributes.GetNamedItem(XmlConstants.Player.RelaxCurrentLevelName).Value = "0";
					parent.Attributes.GetNamedItem(XmlConstants.Player.RelaxMaxLevel).Value = "0";
					parent.Attributes.GetNamedItem(XmlConstants.Player.RelaxMaxChapter).Value = "0";
					
					XmlNodeList childrensList = parent.ChildNodes;
					for(int j = 0; j < childrensList.Count; j++)
					{
						XmlNode child = childrensList.Item(j);
						
						if(child.Name == XmlConstants.RelaxLevelScores.RelaxLevelScoresXmlNodeName)
						{
							parent.RemoveChild(child);
						}
					}
					
					// A new empty container is appended so SetRelaxScore and GetRelaxScore still
					// find one after the reset.
					XmlNode relaxScoresNode = AddRelaxScoresNode();
					parent.AppendChild(relaxScoresNode);
					m_XmlDoc.Save(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + m_PathToFile);
					
				}
				
				
				
				// Only the first profile with the name is reset; the method returns here after
				// saving.
				return;
			}
		}		
		// Reached when no name matched; it saves the just-loaded file unchanged.
		m_XmlDoc.Save(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + m_PathToFile);
	}
	
	/// <summary>
	/// Removes the first profile with the given name from the profiles file, then marks that
	/// player's live row in the score table as deleted rather than removing it. Entries in the
	/// per-level best score files still name the player afterwards.
	/// </summary>
	public static void DeletePlayer(string name )
	{
		m_XmlDoc.Load(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + m_PathToFile);
		XmlNode rootNode = m_XmlDoc.SelectSingleNode(XmlConstants.RootProfilesNode);
		XmlNodeList playerNodesList = m_XmlDoc.SelectNodes(XmlConstants.RootProfilesNode + "/" + XmlConstants.Player.PlayerXmlNodeName);
		for(int i = 0; i < playerNodesList.Count; i++)
		{
			XmlNode parent = playerNodesList.Item(i);
			
			// The attribute indexer returns null for a missing Name attribute, so such a profile
			// throws here.
			if(parent.Attributes[XmlConstants.Player.Name].Value == name)
			{
				rootNode.RemoveChild(parent);
				// Breaking right after RemoveChild stops the loop before it reads the node list
				// again.
				break;
			}
		}
		
		// The profiles file is saved even when no player matched.
		m_XmlDoc.Save(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + m_PathToFile);
		
		// The score table shares the profiles root name, so the same path query finds its rows.
		m_XmlDoc.Load(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + m_PathToScoresFile);
		XmlNodeList scoreNodeList = m_XmlDoc.SelectNodes(XmlConstants.RootProfilesNode + "/" + XmlConstants.Player.PlayerXmlNodeName);
		for(int i = 0; i < scoreNodeList.Count; ++i)
		{			
			XmlNode playerNode = scoreNodeList.Item(i);
			XmlNode playerNameItem = playerNode.Attributes.GetNamedItem(XmlConstants.Player.Name);
			XmlNode playerIsDeletedItem = playerNode.Attributes.GetNamedItem(XmlConstants.Player.IsDeleted);
			
			if(playerNameItem.Value == name && playerIsDeletedItem.Value == XmlConstants.FALSE)
			{				
				// Only the first live row is marked; rows already marked deleted are skipped, so
				// deleting the same name twice changes nothing the second time.
				playerIsDeletedItem.Value = XmlConstants.TRUE;
				m_XmlDoc.Save(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + m_PathToScoresFile);
				return;
				
			}
		}
		
		
		
		
		
		
		
		
	}
	
	
	
	/// <summary>
	/// Streams the profiles file and returns true at the first Player element whose Name attribute
	/// equals the argument exactly.
	/// </summary>
	bool AlreadyAddedPlayer(string name)
	{		
		bool ret = false;
		XmlTextReader textReader = new XmlTextReader(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + m_PathToFile);
		textReader.XmlResolver = null;
		// Read until end of file
		while (textReader.Read())  
		{
			if (textReader.IsStartElement(XmlConstants.Player.PlayerXmlNodeName) && textReader.GetAttribute(XmlConstants.Player.Name) == name)
			{
				ret = true;
				// Breaking out early still passes through Close below, so the file handle is
				// released on both paths.
				break;
			}
		}
		textReader.Close();
		return ret;
	}
	
	
	/// <summary>
	/// Returns true when the name is free and false when it is taken. With players "Ann" and "Bob",
	/// "Bob" gives false and "Cid" gives true; the comparison is case-sensitive, so "bob" gives
	/// true.
	/// </summary>
	public bool CheckForDoubles(string checkName)
	{
		List<string> list = GetPlayersList();
		foreach(string name in list)
		{
			if(name == checkName)
			{
				return false;
			}
		}
		return true;
	}
}

/*
 * Shows a hover tooltip for one trophy. When the pointer enters, the name and description pair
 * that m_CommentText selects is copied into two NGUI labels and m_Comment is turned on. When the
 * pointer leaves, m_Comment is turned off. Each enum member has its own pair of name and
 * description strings, set in the editor.
 */
using UnityEngine;

public class TrophyComment : MonoBehaviour {
	
	/// <summary>
	/// Selects which name and description pair ShowComment copies into the labels.
	/// </summary>
	public TrophyCommentText m_CommentText;
	public GameObject m_Comment;
	public UILabel m_NameLabel;
	public UILabel m_DescriptionLabel;
	
	public string AmuletOfHappinessName;
	/// <summary>
	/// Multiline gives the description field below a multi-line text box in the inspector.
	/// </summary>
	[Multiline]
	public string AmuletOfHappinessDescription;
	
	public string GuardOfEternityName;
	[Multiline]
	public string GuardOfEternityDescription;
	
	public string MaskOfOblivionName;
	[Multiline]
	public string MaskOfOblivionDescription;
	
	public string GodOfRichnessName;
	[Multiline]
	public string GodOfRichnessDescription;
	
	public string LordOfSoulsName;
	[Multiline]
	public string LordOfSoulsDescription;
	
	public string AmuletOfPassionName;
	[Multiline]
	public string AmuletOfPassionDescription;
	
	public string LightSoldierName;
	[Multiline]
	public string LightSoldierDescription;
	
	public string EyeOfTimeName;
	[Multiline]
	public string EyeOfTimeDescription;
	
	public string LordOfSilentName;
	[Multiline]
	public string LordOfSilentDescription;
	
	public string LordOfSlynessName;
	[Multiline]
	public string LordOfSlynessDescription;
	
	public string SunOfGladnessName;
	[Multiline]
	public string SunOfGladnessDescription;
	
	/// <summary>
	/// Each member maps to the field pair with the same prefix, and only through the switch in
	/// ShowComment.
	/// </summary>
	public enum TrophyCommentText {
		AmuletOfHappiness,
		GuardOfEternity,
		MaskOfOblivion,
		GodOfRichness,
		LordOfSouls,
		AmuletOfPassion,
		LightSoldier,
		EyeOfTime,
		LordOfSilent,
		LordOfSlyness,
		SunOfGladness
	}
	
	void Start () {
		// This check only logs a warning, and the component goes on running with the reference
		// unset.
		if (m_Comment == null || m_NameLabel == null || m_DescriptionLabel == null) {
			Debug.Log ("Warning! MMComment gameobjrct is equal null ");
		}
	}
	
	/// <summary>
	/// NGUI sends OnHover with true when the pointer enters and false when it leaves.
	/// </summary>
	void OnHover(bool isOver) {
		Debug.Log ("Hover");
		if (isOver) {
			ShowComment ();	
		}
		else {
			// Hiding only turns the object off and leaves the label text in place until the next
			// ShowComment.
			NGUITools.SetActive (m_Comment, false);
		}
	}
	
	void ShowComment() {
		// A value outside the listed members matches no case, so the labels keep their earlier
		// text but the comment is still shown.
		switch (m_CommentText) {
		case TrophyCommentText.AmuletOfHappiness:
			m_NameLabel.text = AmuletOfHappinessName;
			m_DescriptionLabel.text = AmuletOfHappinessDescription;
			break;
			
		case TrophyCommentText.GuardOfEternity:
			m_NameLabel.text = GuardOfEternityName;
			m_DescriptionLabel.text = GuardOfEternityDescription;
			break;
			
		case TrophyCommentText.MaskOfOblivion:
			m_NameLabel.text = MaskOfOblivionName;
			m_DescriptionLabel.text = MaskOfOblivionDescription;
			break;
			
		case TrophyCommentText.GodOfRichness:
			m_NameLabel.text = GodOfRichnessName;
			m_DescriptionLabel.text = GodOfRichnessDescription;
			break;
			
		case TrophyCommentText.LordOfSouls:
			m_NameLabel.text = LordOfSoulsName;
			m_DescriptionLabel.text = LordOfSoulsDescription;
			break;
			
		case TrophyCommentText.AmuletOfPassion:
			m_NameLabel.text = AmuletOfPassionName;
			m_DescriptionLabel.text = AmuletOfPassionDescription;
			break;
			
		case TrophyCommentText.LightSoldier:
			m_NameLabel.text = LightSoldierName;
			m_DescriptionLabel.text = LightSoldierDescription;
			break;
			
		case TrophyCommentText.EyeOfTime:
			m_NameLabel.text = EyeOfTimeName;
			m_DescriptionLabel.text = EyeOfTimeDescription;
			break;
			
		case TrophyCommentText.LordOfSilent:
			m_NameLabel.text = LordOfSilentName;
			m_DescriptionLabel.text = LordOfSilentDescription;
			break;
			
		case TrophyCommentText.LordOfSlyness:
			m_NameLabel.text = LordOfSlynessName;
			m_DescriptionLabel.text = LordOfSlynessDescription;
			break;
			
		case TrophyCommentText.SunOfGladness:
			m_NameLabel.text = SunOfGladnessName;
			m_DescriptionLabel.text = SunOfGladnessDescription;
			break;
		}
		
		// The comment is turned on after the labels are set, so it opens with the selected
		// trophy's text.
		NGUITools.SetActive (m_Comment, true);
	}
}

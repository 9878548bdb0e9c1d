/*
 * Shows a hint while the pointer is over this object: NGUI's OnHover message shows or hides
 * m_Comment, and m_CommentText picks which Texts string fills m_Label before it appears.
 */
using UnityEngine;

public class Comment : MonoBehaviour 
{
	public enum CommentText {OnGifts,OnExit,OnHelp,OnScore,OnTrophy,OnSettings,OnPlayRelax,OnPlayAdventures,OnChoosePlayer,OnPuzzles}
	public CommentText m_CommentText = CommentText.OnExit;

	public GameObject m_Comment;
	public UILabel m_Label;

    /// <summary>
    /// Only logs a warning when a reference is unassigned; the component stays enabled.
    /// </summary>
    private void Start() {
        if (m_Comment == null || m_Label == null)
            Debug.Log ("Warning! MMComment gameobjrct is equal null ");
    }

    private void OnHover(bool isOver)
    {
        if (isOver)
            ShowComment();
        else
            NGUITools.SetActive(m_Comment, false);
    }

    private void ShowComment() 
	{
		// Every enum member has a case, and the label text is set before the comment object is
		// activated below.
		switch (m_CommentText) 
		{
		case CommentText.OnGifts:
			m_Label.text = Texts.CommentOnGifts;
			break;
		case CommentText.OnExit:
			m_Label.text = Texts.CommentOnExit;
			break;
		case CommentText.OnHelp:
			m_Label.text = Texts.CommentOnHelp;
			break;
		case CommentText.OnScore:
			m_Label.text = Texts.CommentOnScore;
			break;
		case CommentText.OnTrophy:
			m_Label.text = Texts.CommentOnTrophy;
			break;
		case CommentText.OnSettings:
			m_Label.text = Texts.CommentOnSettings;
			break;
		case CommentText.OnPlayRelax:
			m_Label.text = Texts.CommentOnPlayRelax;
			break;
		case CommentText.OnPlayAdventures:
			m_Label.text = Texts.CommentOnPlayAdventures;
			break;
		case CommentText.OnChoosePlayer:
			m_Label.text = Texts.CommentOnChoosePlayer;
			break;
		case CommentText.OnPuzzles:
			m_Label.text = Texts.CommentOnPlayPuzzles;
			break;
		
		}
		NGUITools.SetActive (m_Comment, true);
	}
}

/*
 * Moves a slider thumb along x in proportion to a value and passes that value on as the music,
 * effects or ambient volume, as soundType selects.
 */
using UnityEngine;

public class ThumbSlider : MonoBehaviour {

	public SoundType soundType;
	public GameObject m_Foreground;

	private float m_Width;
	
	void Awake () {
		// The foreground's x scale is the track length, so a value of 0.5 with a width of 4 puts
		// the thumb at x 2, and GetCurrentValue gives back 2 / 4 = 0.5.
		m_Width = m_Foreground.transform.localScale.x;
	}
	
	void Start () {
	
	}
	
	
	void Update () {
	
	}
	
	public void OnSliderChange ( float value ){	
		// The y and z positions are reset to 0 on every change.
		transform.localPosition = new Vector3(m_Width*value,0,0);
		switch (soundType) {
		case SoundType.MUSIC:
			MainGameController.Instance.soundController.SetMusicVolume (value);	
			break;
		
		case SoundType.EFFECTS:
			MainGameController.Instance.soundController.SetEffectsVolume (value);
			break;
		
		case SoundType.AMBIENT:
			MainGameController.Instance.soundController.SetAmbientVolume (value);
			break;
		}
	}

	public float GetCurrentValue (){
		return transform.localPosition.x/m_Width;
	}

	public enum SoundType{
		MUSIC,
		EFFECTS,
		AMBIENT
	}
}

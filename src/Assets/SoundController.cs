/*
 * A persistent audio manager that survives scene loads and registers itself with
 * MainGameController on Awake. It plays music and ambient sound on two fixed sources, and plays
 * each effect through a new instance of a prefab. Music changes run as coroutines that fade the
 * current clip out, then fade the new one in at the saved volume, or at 0.5 when the user profile
 * is empty. Three effect indices pause the music while they play, and other effects are blocked
 * from restarting while they are listed as playing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SoundController : MonoBehaviour {
	public AudioSource musicSourse;
	public AudioSource ambientSourse;

	public GameObject effectSoursePref;

	public AudioClip[] musicClip;
	public AudioClip[] effectClip;
	public AudioClip[] ambientClip;

	UserProfiles userProfile;
	float effectsVolume;

	/// <summary>
	/// Holds the indices of recently started effects; PlayEffect skips a clip in this list until
	/// RemoveClipFromList drops it.
	/// </summary>
	List<int> playingEffects = new List<int>();

	/// <summary>
	/// This is the time for a fade across the full 0–1 range; each frame moves the volume by
	/// deltaTime/0.75, so a fade from 0.5 takes about 0.375 s.
	/// </summary>
	float faddingTime = 0.75f;

	void Awake(){
		DontDestroyOnLoad (gameObject);
		MainGameController.Instance.soundController = this;
		userProfile = new UserProfiles ();
		if (userProfile.IsEmpty()) {
			musicSourse.volume = 0.5f;
			effectsVolume = 0.7f;
			ambientSourse.volume = 0.5f;
		}
		else {
			musicSourse.volume = MainGameController.Instance.sData.MusicVolume;
			effectsVolume = MainGameController.Instance.sData.SoundVolume;
			ambientSourse.volume = MainGameController.Instance.sData.NatiralSoundVolume;
		}
	}

	public void StartPlaying() {
		PlayMusic (0);
	}

	void PlayMusic(int clip) {
		musicSourse.clip = musicClip [clip];
		musicSourse.Play ();
		// The target volume is applied after Play, so fade-in callers must reset it to 0
		// afterwards.
		musicSourse.volume = userProfile.IsEmpty() ? 0.5f : MainGameController.Instance.sData.MusicVolume;
	}
	
	public void PlayAmbient(int clip) {
	}

	public void StopAmbient()
	{
		ambientSourse.Stop ();
	}

	public void SwitchMusicClip(int clip) {
		float targetVolume = userProfile.IsEmpty() ? 0.5f : MainGameController.Instance.sData.MusicVolume;
		// This fades only when the clip or the volume differs from the target, so the same clip
		// already at its target volume is left alone.
		if (musicSourse.clip != musicClip [clip] || targetVolume != musicSourse.volume)
			StartCoroutine (FaddingSound (clip));
	}

	IEnumerator StoppingMusic() {
		while (musicSourse.volume > 0f) {
			yield return new WaitForEndOfFrame ();
			musicSourse.volume = Mathf.Clamp01 (musicSourse.volume - Time.deltaTime / faddingTime);
		}
		
		musicSourse.Stop ();
	}

	IEnumerator FaddingSound (int clip) {
		while (musicSourse.volume > 0f) {
			yield return new WaitForEndOfFrame();
			musicSourse.volume = Mathf.Clamp01 (musicSourse.volume - Time.deltaTime / faddingTime);
		}

		float musicVolume = userProfile.IsEmpty() ? 0.5f : MainGameController.Instance.sData.MusicVolume;
		PlayMusic (clip);
		// PlayMusic just set the full volume, so it is zeroed here to let the fade-in start
		// silent.
		musicSourse.volume = 0f;
		
		while (musicSourse.volume < musicVolume) {
			yield return new WaitForEndOfFrame();
			musicSourse.volume = Mathf.Clamp01 (musicSourse.volume + Time.deltaTime / faddingTime);
		}

		// The last step can overshoot the target by one frame's increment, so the volume is set
		// exactly.
		musicSourse.volume = musicVolume;
	}

	public void SetMusicVolume(float volume)
	{
		musicSourse.volume = volume;
	}

	public void SetEffectsVolume(float volume)
	{
		effectsVolume = volume;
	}

	public void SetAmbientVolume(float volume)
	{
		ambientSourse.volume = volume;
	}

	public void StopMusic() {
		StartCoroutine (StoppingMusic ());
	}

	public void ForTimeMuteMusicVolume (int clip)
	{
		StartCoroutine (MuteMusicSound (clip));
	}

	IEnumerator MuteMusicSound (int clip){
		while (musicSourse.volume > 0f) {
			yield return new WaitForEndOfFrame();
			musicSourse.volume = Mathf.Clamp01 (musicSourse.volume - Time.deltaTime / faddingTime);
		}
		// Pause keeps the clip assigned at volume 0. The later SwitchMusicClip then sees a volume
		// mismatch, skips the fade-out at once and restarts the music with a fade-in.
		musicSourse.Pause ();
		var effect = Instantiate (effectSoursePref, Vector2.zero, Quaternion.identity) as GameObject;
		effect.transform.parent = this.transform;
		effect.GetComponent<AudioEffect> ().clip = effectClip [clip];
		effect.GetComponent<AudioSource> ().volume = effectsVolume;
		// This waits out the full effect length before the music comes back.
		yield return new WaitForSeconds (effectClip [clip].length);
		
		if (MainGameController.Instance.PlayGameScene.activeSelf)
			SwitchMusicClip (MainGameController.Instance.currentChapter);
		else
			SwitchMusicClip(1);

	}

	public void PlayEffect(int clip, bool removeAfterFinishing = false) {
		// These three indices mute the music around the effect and bypass the duplicate guard.
		if (clip == 21 || clip == 33 || clip == 37) {
			ForTimeMuteMusicVolume (clip);
		}
		else if (playingEffects.Contains (clip) == false) {
			var effect = Instantiate (effectSoursePref, Vector2.zero, Quaternion.identity) as GameObject;
			effect.transform.parent = this.transform;
			effect.GetComponent<AudioEffect>().clip = effectClip [clip];
			effect.GetComponent<AudioSource> ().volume = effectsVolume;
	
			playingEffects.Add (clip);
			// With removeAfterFinishing set, repeats of this clip stay blocked for its whole
			// length; otherwise they are blocked for only 0.2 s.
			if (removeAfterFinishing)
				StartCoroutine (RemoveClipFromList (clip, effectClip[clip].length));
			else
				StartCoroutine (RemoveClipFromList (clip));
		}
	}

	IEnumerator RemoveClipFromList(int clip, float removeDelay = 0.2f) {
		yield return new WaitForSeconds (removeDelay);
		playingEffects.Remove (clip);
	}
}

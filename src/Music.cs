/*
 * Keeps playing music across scene loads. The menu theme is restarted only if it is not already
 * the current clip. A location theme is picked at random, redrawn while it equals the last one as
 * long as more than one theme exists. A separate source plays effects and receives the pitch
 * setting.
 */
using UnityEngine;

public class Music : MonoBehaviourSingleton<Music> {

	public AudioClip MainMenuTheme;
	public AudioClip[] LocationThemes;
	public AudioSource Effects;

	void Start () {
			DontDestroyOnLoad(this.gameObject);
	}
	public void PlayMainMenuMusic () {

		if (this.audio.clip != MainMenuTheme) {
						
			this.audio.clip = MainMenuTheme;
			this.audio.loop = true;
			this.audio.Play ();

		}
		
	}
	public AudioClip LastLocationTheme;
	public void PlayLocationMusic () {
		AudioClip _theme = null;

		do {
			_theme = LocationThemes[Random.Range(0, LocationThemes.Length)];
		} while(LocationThemes.Length > 1 && _theme == LastLocationTheme);

		this.audio.clip = _theme;
		
		LastLocationTheme = _theme;

		this.audio.loop = true;
		this.audio.Play ();
	}

	public void SetMusicPitch (float inPitch) {

		Effects.pitch = inPitch;


	}

	public void EffectsPlay (AudioClip _clip) {
		Effects.clip = _clip;
		Effects.Play ();
	}

}

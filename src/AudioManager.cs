using UnityEngine;

/// <summary>
/// Singleton sound player: the background music on one source, one-shot effects on another and the
/// wind loop on a third.
/// </summary>
public class AudioManager : MonoBehaviour
{
	private static AudioManager _instance;

	public AudioSource musicSource;
	public AudioSource effectsSource;
	public AudioSource windSource;
	public AudioClip menuMusic;
	public AudioClip gunMusic;
	public AudioClip buttonClick;
	public AudioClip gunReload;
	public AudioClip levelStart;
	public AudioClip gameOver;

	public static AudioManager Instance {
		get { return _instance; }
	}

	void Awake ()
	{
		// Registered in Awake, so the sounds are ready before any Start or click.
		if (_instance == null) {
			_instance = this;
			DontDestroyOnLoad (this.gameObject);
		} else
			DestroyImmediate (this.gameObject);
	}

	public void PlayMenuBG ()
	{
		PlayMusic (menuMusic);
	}

	public void PlayGunBG ()
	{
		PlayMusic (gunMusic);
	}

	private void PlayMusic (AudioClip clip)
	{
		musicSource.clip = clip;
		musicSource.Play ();
	}

	public void ButtonClickSound ()
	{
		effectsSource.PlayOneShot (buttonClick);
	}

	public void OnGunReload ()
	{
		effectsSource.PlayOneShot (gunReload);
	}

	public void ButtonLevelSound ()
	{
		effectsSource.PlayOneShot (levelStart);
	}

	public void GameOverSound ()
	{
		effectsSource.PlayOneShot (gameOver);
	}

	public void PlayWindEffect (bool play)
	{
		if (play)
			windSource.Play ();
		else
			windSource.Stop ();
	}
}

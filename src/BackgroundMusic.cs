/*
 * Keeps one music player alive across scene loads and sets its volume from the "IntroMusicStatus"
 * preference. It silences the music while the app lacks focus, and it can fade the music out and
 * destroy the player.
 */
using UnityEngine;
using System.Collections;

public class BackgroundMusic : MonoBehaviour {

	private static BackgroundMusic instance;
	public static float maxVolume = 0.3f;

	void Start () {
		BackgroundMusic.Instance.audio.Play();
	}

	void Update () {
	}
	
	public static BackgroundMusic Instance {
		get {
			return instance;
		}
	}
	
	void Awake() {
		// A second copy arriving with a new scene destroys itself, so the first player keeps
		// playing without restarting.
		if (instance != null && instance != this) {
			Destroy(this.gameObject);
			return;
		}
		
		instance = this;
		DontDestroyOnLoad(this.gameObject);
		
		// Status 2 mutes and status 0 or 1 plays at maxVolume; any other stored value leaves the
		// clip's own volume.
		if (PlayerPrefs.GetInt("IntroMusicStatus") == 2) {
			// Mute
			BackgroundMusic.Instance.audio.volume = 0f;
		}
		
		else if (PlayerPrefs.GetInt("IntroMusicStatus") == 1 ||
		         PlayerPrefs.GetInt("IntroMusicStatus") == 0) {
			// Normal
			BackgroundMusic.Instance.audio.volume = maxVolume;
		}
		
	}
	
	public void ReduceVolume() {
		StartCoroutine(ReduceVolumeGradually());
	}
	
	/// <summary>
	/// Lowers the volume by 0.025 at least every 0.017 s, so starting from 0.3 it takes 12 steps,
	/// roughly 0.2 s, before the whole object is destroyed.
	/// </summary>
	IEnumerator ReduceVolumeGradually() {
		
		while (BackgroundMusic.Instance.audio.volume > 0f) {
			yield return new WaitForSeconds(0.017f);
			BackgroundMusic.Instance.audio.volume -= 0.025f;
			if (BackgroundMusic.Instance.audio.volume < 0f) {
				BackgroundMusic.Instance.audio.volume = 0f;
			}
		}
		// Destroys the music player with its audio source.
		Destroy(BackgroundMusic.Instance.gameObject);
		
		
	}
	
	void OnApplicationFocus(bool focus) {
		if (focus) {
			Debug.Log("BackgroundMusic Resume");

			if (PlayerPrefs.GetInt("IntroMusicStatus") == 2) {
				// Mute
				BackgroundMusic.Instance.audio.volume = 0f;
			}
			
			else if (PlayerPrefs.GetInt("IntroMusicStatus") == 1 ||
			         PlayerPrefs.GetInt("IntroMusicStatus") == 0) {
				// Normal
				BackgroundMusic.Instance.audio.volume = maxVolume;
			}

		} else {
			Debug.Log("BackgroundMusic Pause");
			BackgroundMusic.Instance.audio.volume = 0f;
		}
	}
	
}

using UnityEngine;

/// <summary>
/// Plays the menus' sounds on one AudioSource; a sound with no clip in sounds stays silent.
/// </summary>
public class MenuSoundController : MonoBehaviour {
	[System.Serializable]
	public class MenuSound {
		public AudioType type;
		public AudioClip clip;
	}

	public AudioSource audioSource;
	public MenuSound[] sounds;

	private static MenuSoundController _instance;

	public static MenuSoundController instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<MenuSoundController>();
			}
			return _instance;
		}
	}

	public void playFromPool(AudioType type) {
		foreach (MenuSound sound in sounds) {
			if (sound.type == type) {
				audioSource.PlayOneShot(sound.clip);
				return;
			}
		}
	}
}

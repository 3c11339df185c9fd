using System.Collections;
using UnityEngine;

/// <summary>
/// The race's sounds: the engine (clip by the car's engine sound id, pitch from its RPM), the
/// looping brake, and a small pool of sources for one-shot sounds by AudioType.
/// </summary>
public class SoundController : MonoBehaviour {
	public AudioSource audioCarEngine;
	public AudioClip[] engineSounds;
	public AudioSource audioBrake;
	public AudioSource[] pool;
	/// <summary>One clip per AudioType, in the enum's order.</summary>
	public AudioClip[] clips;
	public float fadeOutDuration = 0.5f;
	public float slowMotionPitch = 0.5f;

	private int nextPoolIndex;
	private float pitchFactor = 1f;

	private static SoundController _instance;

	public static SoundController instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<SoundController>();
			}
			return _instance;
		}
	}

	public void setCarEngineSound(int id) {
		audioCarEngine.clip = engineSounds[id];
	}

	/// <summary>
	/// Loops the engine clip at full volume, ending a fade-out that is still running.
	/// </summary>
	public void startCarEngineSound() {
		StopAllCoroutines();
		audioCarEngine.loop = true;
		audioCarEngine.volume = 1f;
		audioCarEngine.Play();
	}

	public void setCarEngineSoundPitch(float pitch) {
		audioCarEngine.pitch = pitch * pitchFactor;
	}

	public void fadeOutCarEngineVolume() {
		StopAllCoroutines();
		StartCoroutine(fadeOut());
	}

	private IEnumerator fadeOut() {
		float startVolume = audioCarEngine.volume;
		float begin = Time.time;
		while (Time.time < begin + fadeOutDuration) {
			audioCarEngine.volume = Mathf.Lerp(startVolume, 0f, (Time.time - begin) / fadeOutDuration);
			yield return null;
		}
		audioCarEngine.volume = 0f;
	}

	/// <summary>
	/// Slow motion lowers every pitch; the engine's follows on its next setCarEngineSoundPitch.
	/// </summary>
	public void slowDownAudio() {
		setPitchFactor(slowMotionPitch);
	}

	public void endSlowDownAudio() {
		setPitchFactor(1f);
	}

	private void setPitchFactor(float factor) {
		audioCarEngine.pitch = audioCarEngine.pitch / pitchFactor * factor;
		pitchFactor = factor;
		audioBrake.pitch = factor;
		for (int i = 0; i < pool.Length; i++) {
			pool[i].pitch = factor;
		}
	}

	public void startBrakeSound() {
		audioBrake.loop = true;
		audioBrake.Play();
	}

	public void endBrakeSound() {
		audioBrake.Stop();
	}

	/// <summary>
	/// Plays that sound once on the pool's next source in turn, so up to pool.Length sounds overlap.
	/// </summary>
	public void playFromPool(AudioType type) {
		AudioSource source = pool[nextPoolIndex];
		nextPoolIndex = (nextPoolIndex + 1) % pool.Length;
		source.PlayOneShot(clips[(int)type]);
	}
}

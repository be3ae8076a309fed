/*
 * Plays a clip on its own object's AudioSource, replacing whatever clip was set there.
 */
using UnityEngine;

public class SoundPlayer : MonoBehaviour {
	public static SoundPlayer Instance;

	void Awake () {
		Instance = this;
	}

	public void Play (AudioClip clip) {
		AudioSource source = GetComponent<AudioSource>();
		source.clip = clip;
		source.Play();
	}
}

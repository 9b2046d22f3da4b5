using UnityEngine;

public static class soundManager {

	// Plays a clip once from a temporary object with the given tag at pos; the object is destroyed
	// when the clip ends. Nothing plays while sound is off, and the volume is scaled by the sound
	// volume setting.
	public static AudioSource PlayClipAt(AudioClip clip, Vector3 pos, float volume, float minDistance = 5f, float maxDistance = 10f, float pitch = 1f, string tag = "tempAudio", int priority = 128) {
		AudioSource source = createSource(clip, volume, pitch, tag, priority);
		if (source != null) {
			source.transform.position = pos;
			source.spatialBlend = 1f;
			source.minDistance = minDistance;
			source.maxDistance = maxDistance;
		}
		return source;
	}

	// The same without a place, as a UI sound.
	public static AudioSource Play2DClipAt(AudioClip clip, float volume, float pitch, string tag) {
		AudioSource source = createSource(clip, volume, pitch, tag, 128);
		if (source != null) {
			source.spatialBlend = 0f;
		}
		return source;
	}

	static AudioSource createSource(AudioClip clip, float volume, float pitch, string tag, int priority) {
		if (clip == null || !ProfileManager.ShouldPlaySound()) {
			return null;
		}
		GameObject tempAudio = new GameObject("TempAudio");
		tempAudio.tag = tag;
		AudioSource source = tempAudio.AddComponent<AudioSource>();
		source.clip = clip;
		source.volume = volume * ProfileManager.PlayerSoundVolume;
		source.pitch = pitch;
		source.priority = priority;
		source.Play();
		// A lower pitch plays the clip more slowly, so it lasts longer.
		Object.Destroy(tempAudio, pitch > 0 ? clip.length / pitch : clip.length);
		return source;
	}
}

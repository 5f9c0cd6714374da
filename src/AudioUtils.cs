/*
 * Static helpers that convert decibels and octaves to linear factors, jitter an AudioSource's
 * volume and pitch, and fade a GameObject's audio through iTween.
 */
using UnityEngine;

public class AudioUtils {
	public static float Semitone = 0.08333333f;
	
	public static float dbConversion(float db) {
		// 0 dB gives 1, -6 dB about 0.5, and -40 dB 0.01.
		return Mathf.Pow(10.0f, db / 20.0f);
	}

	public static void RandomiseVolume(AudioSource source, float dbDelta) {
		float factor = dbConversion(Random.Range(-dbDelta, dbDelta));
		source.volume *= factor;
	}

	public static void RandomisePitch(AudioSource source, float octaveDelta) {
		// Multiplies the existing pitch, so a base pitch must be set first.
		float factor = Mathf.Pow(2.0f, Random.Range(-octaveDelta, octaveDelta));
		source.pitch *= factor;
	}

	public static void FadeAudio(GameObject go, float volume, float time) {
		iTween.AudioTo(go, iTween.Hash("volume", volume,
									   "time", time,
									   "easetype", iTween.EaseType.easeInOutQuad));
	}

	public static ulong CalculateDelay(float timeMS) {
		// Converts milliseconds to samples at 44.1 kHz: 10 ms gives 441.
		return (ulong)Mathf.Round(timeMS * 44.1f);
	}
}

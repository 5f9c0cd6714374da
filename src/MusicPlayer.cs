using UnityEngine;
using System;

public class MusicPlayer : MonoBehaviour{
	const float twoPi = 2.0f * Mathf.PI;

	private AudioManager manager;
	private PlayerControl pc;

	public float MinPitch = 0.7f;
	public float SlowDownThres = 0.7f;
	public float AvgWobbleFreq = 1f;

	public AudioSource MusicLoop;
	private float elapsedTime;

	// start
	void Start () {
		manager = AudioManager.Instance;
		MusicLoop = gameObject.AddComponent<AudioSource>();
		pc = GameObject.Find("BulletRider").GetComponent<PlayerControl>();
		AudioClip clip;
		float vol;
		manager.GetMusicLoop(out clip, out vol);
		MusicLoop.clip = clip;
		MusicLoop.volume = vol;
		MusicLoop.playOnAwake = true;
		MusicLoop.loop = true;
		MusicLoop.Play();
	}

	void FixedUpdate () {
		float dt = Time.fixedDeltaTime;
		float vol = 0f;
		float pitch = 1f;
		UpdateVolPitch(dt, out vol, out pitch);
		iTween.AudioUpdate(gameObject, iTween.Hash("audiosource", MusicLoop,
		                                           "volume", vol, "pitch", pitch, "time", dt));
	}

	// Update is called once per frame
	void Update () {
	
	}

	private void UpdateVolPitch(float dt, out float vol, out float pitch) {
		// 1 is max speed, no slowdown
		float rs = CalculatePitch();
		// 0 is max speed, 1 is MinPitch
		float pitchDelta = 1f - rs;
		// 0 is max speed, 1 is completely wobbly
		float nPitchDelta = NormalizedPitchDelta(pitchDelta);
		// this will be traveling from 1 to 0.5
		float mp = 0.5f * (1f + rs);
		// The wobble frequency
		float wFreq = WobbleFreq(nPitchDelta);
		// Sin wave of with the above frequency
		float wobble = (float)Math.Sin(twoPi * wFreq * elapsedTime);

		elapsedTime += dt;

		pitch = mp + PitchWobbleAmp(nPitchDelta) * wobble;
		vol = manager.MusicVolume * AudioUtils.dbConversion(VolWobbleAmpDb(nPitchDelta) * wobble);
	}

	private float PitchWobbleAmp(float normPD) {
		return normPD * 0.07f;
	}

	// This hscales with normalized delta ** 2
	private float VolWobbleAmpDb(float normPD) {
		return 2f * normPD * normPD;
	}

	// wobble frequency scales from 1.7 * F to 0.7 * F
	// where F is the avg wobble frequency
	private float WobbleFreq(float normPD) {
		return ((1f * (1f - normPD) + 0.7f) * AvgWobbleFreq);
	}

    private float NormalizedPitchDelta(float pitchDelta) {
		float minPitchDelta = 1f - MinPitch;
		return (pitchDelta / minPitchDelta);
	}

	private float CalculatePitch() {
		return PitchScaler((pc.ForwardVelocity - Math.Max(pc.deathSpeed, 1f)) / Math.Max(pc.deathSpeed, 1f));
	}

	private float PitchScaler(float velDiffRel) {
		float pitch = 1f;
		if(velDiffRel <= 0f) {
			return MinPitch;
		}
		if(velDiffRel < SlowDownThres) {
			pitch = (1 - MinPitch) * (float)Math.Sqrt(velDiffRel / SlowDownThres) + MinPitch;
		}
		return pitch;
	}
}

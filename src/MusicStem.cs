using UnityEngine;
using System;

public class MusicStem : MonoBehaviour {
	// hard coded constants
	const float twoPi = 2.0f * Mathf.PI;
	const float volumeEps = 1e-5f;

	public float MinPitch = 0.7f;
	public float SlowDownThres = 0.7f;
	public float AvgWobbleFreq = 1.0f;

	public AudioSource MusicSource;
	public float Volume;
	public SwitchingMusicPlayer MusicPlayer;
	PlayerControl pc;

	float elapsedTime = 0.0f;
	public bool isFading = false;
	string fadeTweenName = string.Empty;

	void Awake() {
		MusicSource = gameObject.AddComponent<AudioSource>();
		MusicSource.playOnAwake = false;
		MusicSource.loop = true;
		MusicSource.volume = 0.0f;
	}

	void Start () {
		pc = GameObject.Find("BulletRider").GetComponent<PlayerControl>();
	}

	public void AssignClip(AudioClip clip) {
		MusicSource.clip = clip;
		fadeTweenName = clip.name + "FadeTween";
	}

	public void VolumeUpdate(float vol) {
		Volume = vol;
	}

	public void EndOfFade() {
		isFading = false;
	}

	public void FadeVolume(float newVolume, float time) {
		isFading = true;
		iTween.ValueTo(gameObject, iTween.Hash("name", fadeTweenName,
												  "from", Volume,
												  "to", newVolume,
										      	  "time", time,
										      	  "easetype", iTween.EaseType.easeInOutQuad,
										      	  "onupdate", "VolumeUpdate",
										      	  "oncomplete", "EndOfFade"));
	}

	public void AbortFade() {
		if(isFading) {
			iTween.StopByName(fadeTweenName);
			EndOfFade();
		}
	}

	public void FullReset() {
		AbortFade();
		MusicSource.Stop();
		elapsedTime = 0.0f;
	}


	void FixedUpdate () {
		float deltaT = Time.fixedDeltaTime;
		float volume = 0.0f, pitch = 1.0f;

		if(isFading) {
			// if it's higher, something went wrong, 
			// just use the player specified music volume
            Volume = Math.Min(Volume, MusicPlayer.MusicVolume);
		} else if(Volume > volumeEps) {
			// silent stems stay silent, audible ones follow the music volume
			Volume = MusicPlayer.MusicVolume;
		}
		
		UpdateVolPitch(deltaT, out volume, out pitch);
        iTween.AudioUpdate(gameObject, iTween.Hash("audiosource", audio,
												   "volume", volume,
												   "pitch", pitch,
												   "time", deltaT));
	}

	private void UpdateVolPitch(float dt, out float vol, out float pitch) {
		// pitch derived from the speed relative to the target speed
		float forwardPitch = CalculatePitch();
		// normalize the pitch diff to range from 0 (target speed) to 1 (max pitch down)
		float pitch_diff = 1.0f - forwardPitch;
		float normPitchDiff = NormalizedPitchDelta(pitch_diff);
		// mean baseline pitch halfway between sped up and slowed down
		float meanPitch = 0.5f * (1.0f + forwardPitch);

		// calculate the wobble
		float frequency = WobbleFreq(normPitchDiff);
		float wobble = (float)Math.Sin(twoPi * frequency * elapsedTime);
		// increment the counter
		elapsedTime = elapsedTime + dt;
		
		// apply the cubic wobble to the pitch
		pitch = meanPitch + PitchWobbleAmp(normPitchDiff) * wobble * wobble * wobble;

		// apply the wobble to the volume
		vol = Volume * AudioUtils.dbConversion(VolWobbleAmpDb(normPitchDiff) * wobble);
	}

	private float PitchWobbleAmp(float normPD) {
		return normPD * 0.1f;
	}

	private float VolWobbleAmpDb(float normPD) {
		// quadratic scaling
		return 2.0f * (normPD * normPD);
	}

	private float WobbleFreq(float normPD) {
		return (1.0f * (1.0f - normPD) + 0.7f) * AvgWobbleFreq;
	}

	private float NormalizedPitchDelta(float pitchDelta) {
		float totalRange = 1.0f - MinPitch;
		return pitchDelta / totalRange;
	}

	private float CalculatePitch() {
		// pitch scaling (linear) based on target speed
		float vel = this.pc.ForwardVelocity;
		// use only deathSpeed for reference
		float target = Math.Max(this.pc.deathSpeed, 1.0f);
		
		// car's relative speed range is tailored to this scenario. If going faster, stay at 1.0f as mean.
		// if going slower up to some threshold, reach lowest possible pitch, which is self.minPitch.
		return this.PitchScaler((vel - target) / target);
	}


	private float PitchScaler(float velDiffRel) {
		// lower pitch when the player is slower than the target velocity
		float result = 1.0f;
		if(velDiffRel <= 0.0f) {
			return this.MinPitch;
		}
		if(velDiffRel < this.SlowDownThres) {
			result = (1.0f - this.MinPitch) * (float)Math.Sqrt((velDiffRel / this.SlowDownThres)) + this.MinPitch;
		}
		return result;
	}
}

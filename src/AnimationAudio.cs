/*
 * At start, builds one AudioSource per footstep clip held by the AudioManager, grouped by step
 * kind and by foot. When an animation event calls Footstep, one of those sources is played. Each
 * play takes the manager's footstep volume and then varies pitch and loudness slightly, so
 * repeated steps sound different.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AnimationAudio : MonoBehaviour {

	AudioManager manager;
	
	enum Steps {
		Ball=0,
		Heel,
		StepScuff,
		Scuff
	};
	
	enum Foot {
		Left=0,
		Right
	};
	
	Dictionary<Steps, Dictionary<Foot, AudioSource[]>> steps;

	/// <summary>
	/// Adds one AudioSource to this object per clip and stores the array under the step and the
	/// foot; the step's inner dictionary must already exist, or the indexer throws.
	/// </summary>
	private void AddStepSounds(Steps step, Foot ft,  AudioClip[] clips) {
		int nClips = clips.Length;
		AudioSource[] footStep = new AudioSource[nClips];
		
		for (int i=0; i<nClips; ++i) {
			AudioSource src = gameObject.AddComponent<AudioSource>();
			src.playOnAwake = false;
			src.clip = clips[i];
			src.volume = 1.0f;
			footStep[i] = src;
		}
		
		steps [ step ][ ft ] = footStep;
	}
	
	// Use this for initialization
	void Start () {

		manager = AudioManager.Instance;
		steps = new Dictionary<Steps, Dictionary<Foot, AudioSource[]>> ();

		steps[ Steps.Ball ] = new Dictionary<Foot, AudioSource[]>();
		
		AddStepSounds (Steps.Ball, Foot.Left, manager.FootBallLeft);
		AddStepSounds (Steps.Ball, Foot.Right, manager.FootBallRight);
		
		steps[ Steps.Heel ] = new Dictionary<Foot, AudioSource[]>();
		AddStepSounds (Steps.Heel, Foot.Left, manager.FootHeelLeft);
		AddStepSounds (Steps.Heel, Foot.Right, manager.FootHeelRight);
		
		steps[ Steps.Scuff ] = new Dictionary<Foot, AudioSource[]>();
		AddStepSounds (Steps.Scuff, Foot.Left, manager.FootScuffLeft);
		AddStepSounds (Steps.Scuff, Foot.Right, manager.FootScuffRight);

		steps[ Steps.StepScuff ] = new Dictionary<Foot, AudioSource[]>();
		AddStepSounds (Steps.StepScuff, Foot.Left, manager.FootStepScuffLeft);
		AddStepSounds (Steps.StepScuff, Foot.Right, manager.FootStepScuffRight);
	}

	/// <summary>
	/// The first character picks ball ('f') or heel ('b'), and the second picks the foot ('l' or
	/// 'r'); any other character keeps the Ball and Left defaults, so "bl" plays a left heel. msg
	/// must have at least two characters.
	/// </summary>
	public void Footstep(string msg) {

		Steps type = Steps.Ball;
		Foot foot = Foot.Left;

		switch (msg[0]) {
		case 'f':
			type = Steps.Ball;
			break;
		case 'b':
			type = Steps.Heel;
			break;
		}
		
		switch (msg[1]) {
		case 'l':
			foot = Foot.Left;
			break;
		case 'r':
			foot = Foot.Right;
			break;
		}

		float volume = manager.GetFootstepVolume ();

		AudioSource[] sounds = steps [ type ][ foot ];
		// With integer bounds the upper one is excluded, so any clip in the array can be picked.
		int index = UnityEngine.Random.Range (0, sounds.Length);
		AudioSource source = sounds[index];
		
		source.volume = volume;
		source.pitch = 1.0f;
		
		AudioUtils.RandomisePitch (source, AudioUtils.Semitone * 2);
		AudioUtils.RandomiseVolume (source, 2.0f);
		
		source.Play ();
			
	}
	
}

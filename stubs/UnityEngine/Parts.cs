/*
 * Stand-in for Unity 4's audio, particle, light, camera, animation, renderer, texture and GUITexture
 * parts: state holders that do what the scripts read back. No sound is made and nothing is drawn.
 */
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AudioRolloffMode { Logarithmic, Linear, Custom }

	public class AudioClip : Object
	{
		public float length;

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool playOnAwake = true;
		public float minDistance = 1f;
		public float dopplerLevel = 1f;
		public AudioRolloffMode rolloffMode;
		bool playing;
		double startedAt;
		float pausedAt = -1f;

		/// <summary>Seconds played; a source plays until its clip has run out, unless it loops.</summary>
		public float time
		{
			get
			{
				if (!playing) return pausedAt < 0f ? 0f : pausedAt;
				float t = (float)((Time.time - startedAt) * System.Math.Abs(pitch));
				return t < 0f ? 0f : t;
			}
		}

		public bool isPlaying
		{
			get { return playing && clip != null && (loop || time < clip.length); }
		}

		public void Play() { Play(0UL); }
		public void Play(ulong delay)
		{
			playing = true;
			pausedAt = -1f;
			startedAt = Time.time + delay / 44100.0;
			Engine.Started(this);
		}

		public void Stop() { playing = false; pausedAt = -1f; }
		public void Pause()
		{
			if (playing) pausedAt = time;
			playing = false;
		}
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public float emissionRate = 10f;
		public float startSpeed = 5f;
		public float startLifetime = 5f;
		public Color startColor = Color.white;
		public bool isPlaying;
		/// <summary>Particles emitted since the last Clear.</summary>
		public int particleCount;

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Clear() { particleCount = 0; }
		public void Emit(int count) { particleCount += count; }
	}

	public class Light : Behaviour
	{
		public float range = 10f;
		public float intensity = 1f;
		public Color color = Color.white;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public static Camera main
		{
			get
			{
				GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
				return go == null ? null : go.GetComponent<Camera>();
			}
		}
	}

	public class AnimationState
	{
		public string name;
		public float speed = 1f;
	}

	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		/// <summary>The clip the last CrossFade or Play moved to.</summary>
		public string playing;

		public AnimationState this[string name]
		{
			get
			{
				AnimationState state;
				// An unknown clip name makes and keeps a new state here, while Unity's Animation
				// indexer returns null for a clip it does not have.
				if (!states.TryGetValue(name, out state)) states[name] = state = new AnimationState { name = name };
				return state;
			}
		}

		public void CrossFade(string animation) { playing = animation; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
	}

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new Shader here, while Unity's Shader.Find returns null for a shader it
		/// cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		Dictionary<string, float> floats = new Dictionary<string, float>();
		public Shader shader;
		public Color color = Color.white;
		public Material(Shader shader) { this.shader = shader; }
		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
		public float GetFloat(string propertyName) { float v; return floats.TryGetValue(propertyName, out v) ? v : 0f; }
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class RenderTexture : Texture
	{
		/// <summary>The material the last blit into this texture went through, and its source.</summary>
		public Material blitMaterial;
		public RenderTexture blitSource;
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; name = "Frame"; }
	}

	public static class Graphics
	{
		public static void Blit(RenderTexture source, RenderTexture dest, Material mat)
		{
			dest.blitSource = source;
			dest.blitMaterial = mat;
		}
	}

	public class MovieTexture : Texture
	{
		public float duration;
		public bool isPlaying;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class GUIElement : Behaviour { }

	public class GUITexture : GUIElement
	{
		public Texture texture;
		public Rect pixelInset;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	}
}

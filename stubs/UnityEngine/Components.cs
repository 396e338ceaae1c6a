// Stand-in for the Unity engine's built-in components and assets (UnityEngine): no renderer, no
// physics engine and no audio device; each keeps the state the scripts set and read.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Colliders are taken as world-aligned boxes built from centre, size and the object's scale,
	/// so a rotation does not widen or turn the box as it does in Unity, whose bounds enclose the
	/// rotated shape.
	/// </summary>
	public class Texture : Object { }

	public class Texture2D : Texture
	{
		internal byte[] data = new byte[0];
		public Texture2D() { }
		public Texture2D(byte[] bytes) { data = bytes; }
		/// <summary>
		/// Returns the bytes the texture was made from, unchanged, whereas Unity encodes the
		/// texture's pixels as PNG.
		/// </summary>
		public byte[] EncodeToPNG() { return data; }
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		public Texture mainTexture;
		public Vector2 mainTextureScale = new Vector2(1, 1);
		public Vector2 mainTextureOffset;
		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
		public Color GetColor(string propertyName) { Color c; return colors.TryGetValue(propertyName, out c) ? c : Color.white; }
		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
		public float GetFloat(string propertyName) { float f; floats.TryGetValue(propertyName, out f); return f; }
		internal Material Copy()
		{
			Material m = new Material { name = name, mainTexture = mainTexture, mainTextureScale = mainTextureScale, mainTextureOffset = mainTextureOffset };
			foreach (KeyValuePair<string, Color> kv in colors) m.colors[kv.Key] = kv.Value;
			foreach (KeyValuePair<string, float> kv in floats) m.floats[kv.Key] = kv.Value;
			return m;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material mat;
		public Material material { get { return mat ?? (mat = new Material()); } set { mat = value; } }
		internal override Component CloneFor(GameObject owner)
		{
			Renderer r = (Renderer)base.CloneFor(owner);
			if (mat != null) r.mat = mat.Copy();
			return r;
		}
	}

	/// <summary>A box: centre and size in the object's space (size 1 = the object's scale).</summary>
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal virtual Vector3 BoxSize { get { return size; } }
		public Bounds bounds
		{
			get
			{
				Vector3 s = Vector3.Scale(BoxSize, transform.lossyScale);
				return new Bounds(transform.TransformPoint(center), new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
			}
		}
	}
	public class BoxCollider : Collider { }
	public class CapsuleCollider : Collider
	{
		public float radius = 0.5f;
		public float height = 2f;
		/// <summary>
		/// The capsule counts as a box of radius * 2 by height, and Unity's direction axis plays no
		/// part.
		/// </summary>
		internal override Vector3 BoxSize { get { return new Vector3(radius * 2, height, radius * 2); } }
	}

	/// <summary>Keeps velocity and kinematic state; nothing moves it but the scripts.</summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;
		public Vector3 lastForce;
		public bool sleeping;
		/// <summary>
		/// Only records the force, while Unity changes the body's velocity during the physics step.
		/// </summary>
		public void AddForce(Vector3 force) { lastForce = force; }
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
		public Vector3 GetPointVelocity(Vector3 worldPoint) { return velocity; }
		public void WakeUp() { sleeping = false; }
	}

	public class Collision
	{
		readonly GameObject other;
		public Collision(GameObject other) { this.other = other; }
		public GameObject gameObject { get { return other; } }
	}

	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		float Aspect { get { return Screen.width * 1f / Screen.height; } }

		/// <summary>A ray along the camera's forward axis through the screen point.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			float nx = position.x / Screen.width * 2f - 1f, ny = position.y / Screen.height * 2f - 1f;
			Transform t = transform;
			if (orthographic)
				return new Ray(t.position + t.right * (nx * orthographicSize * Aspect) + t.up * (ny * orthographicSize), t.forward);
			float tan = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Ray(t.position, t.forward + t.right * (nx * tan * Aspect) + t.up * (ny * tan));
		}
		/// <summary>Where a world point shows on the screen (the host uses it to tap an object).</summary>
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 d = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float hx = orthographic ? orthographicSize * Aspect : d.z * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * Aspect;
			float hy = orthographic ? orthographicSize : hx / Aspect;
			return new Vector3((d.x / hx + 1f) * 0.5f * Screen.width, (d.y / hy + 1f) * 0.5f * Screen.height, d.z);
		}
	}

	public sealed class AnimationState
	{
		public string name;
		public float speed = 1f;
		public float normalizedTime;
	}

	/// <summary>Tracks the current clip; the playing state's normalizedTime advances by deltaTime * speed.</summary>
	public sealed class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public string current;
		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState { name = name };
				return s;
			}
		}
		public bool IsPlaying(string name) { return current == name; }
		public bool Play(string animation)
		{
			AnimationState s = this[animation];
			if (current != animation) s.normalizedTime = s.speed < 0 ? 1f : 0f;
			current = animation;
			return true;
		}
		public void CrossFade(string animation) { Play(animation); }
		public void Stop() { current = null; }
		internal void Advance(float dt) { if (current != null && isEnabled) this[current].normalizedTime += dt * this[current].speed; }
		internal override Component CloneFor(GameObject owner)
		{
			Animation a = (Animation)base.CloneFor(owner);
			a.states = new Dictionary<string, AnimationState>();
			foreach (KeyValuePair<string, AnimationState> kv in states) a.states[kv.Key] = new AnimationState { name = kv.Key, speed = kv.Value.speed };
			return a;
		}
	}

	/// <summary>No audio device: it records that it played.</summary>
	public sealed class AudioSource : Behaviour
	{
		public float volume = 1f;
		public float pitch = 1f;
		public bool isPlaying;
		public int timesPlayed;
		/// <summary>
		/// isPlaying stays true until Stop, unlike Unity, where it turns false when the clip ends.
		/// </summary>
		public void Play() { isPlaying = true; timesPlayed++; }
		public void Stop() { isPlaying = false; }
	}

	public sealed class LensFlare : Behaviour
	{
		public float brightness;
	}
}

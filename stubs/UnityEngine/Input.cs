// Stand-in for the Unity engine's input, time, screen and physics queries (UnityEngine). The host
// sets the input and the screen; Physics.Raycast tests rays against the colliders' boxes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { None, Return, Escape, A, C, D, P, S, W, UpArrow, DownArrow, RightArrow, LeftArrow, KeypadEnter, LeftShift, RightShift }

	public struct Touch
	{
		public Vector2 position;
		public Touch(Vector2 position) { this.position = position; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static bool held, down, up;
		static readonly List<Touch> touches = new List<Touch>();
		static float horizontal;

		public static Vector3 mousePosition { get; set; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		/// <summary>
		/// Only button 0 is tracked here, so other buttons always read false, unlike Unity, which
		/// also reports the right and middle buttons.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		/// <summary>
		/// Any axis name other than "Horizontal" gives 0 here; Unity reads each configured axis and
		/// throws an ArgumentException for a name that is not set up.
		/// </summary>
		public static float GetAxis(string axisName) { return axisName == "Horizontal" ? horizontal : 0f; }

		// ---- host side: what the player does this frame ----
		public static void PressKey(KeyCode key) { keysDown.Add(key); }
		public static void MouseDown(Vector3 position) { mousePosition = position; held = true; down = true; }
		public static void MouseUp(Vector3 position) { mousePosition = position; held = false; up = true; }
		public static void SetTouches(params Vector2[] positions) { touches.Clear(); foreach (Vector2 p in positions) touches.Add(new Touch(p)); }
		public static void SetHorizontal(float value) { horizontal = value; }
		internal static void EndFrame() { keysDown.Clear(); down = false; up = false; }
		internal static void Reset() { EndFrame(); held = false; touches.Clear(); horizontal = 0f; mousePosition = Vector3.zero; }
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		/// <summary>
		/// Read-only here; Unity lets scripts set it.
		/// </summary>
		public static float fixedDeltaTime { get { return 0.02f; } }
		public static int frameCount { get; internal set; }
		/// <summary>Host side: the length of one frame.</summary>
		public static float frameDeltaTime = 0.02f;
		internal static void Reset() { time = 0f; deltaTime = 0f; frameCount = 0; frameDeltaTime = 0.02f; }
	}

	public static class Screen
	{
		public static int width { get; set; }
		public static int height { get; set; }
		public static float dpi { get; set; }
		internal static void Reset() { width = 960; height = 640; dpi = 0f; }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance) { return Raycast(new Ray(origin, direction), out hitInfo, distance, DefaultRaycastLayers); }
		/// <summary>The nearest enabled collider whose box the ray crosses, within distance and layer mask.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			// Hits are found against each collider's bounds box, not against its real shape as in
			// Unity.
			hitInfo = new RaycastHit();
			float best = distance;
			foreach (GameObject go in Engine.Live())
			{
				if (!go.activeInHierarchy || ((1 << go.layer) & layerMask) == 0) continue;
				foreach (Component c in go.components)
				{
					Collider col = c as Collider;
					if (col == null || !col.enabled) continue;
					float t;
					if (Crosses(ray, col.bounds, out t) && t <= best)
					{
						best = t;
						hitInfo = new RaycastHit { collider = col, distance = t, point = ray.origin + ray.direction * t };
					}
				}
			}
			return hitInfo.collider != null;
		}
		static bool Crosses(Ray ray, Bounds b, out float hit)
		{
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			hit = 0f;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] lo = { b.min.x, b.min.y, b.min.z }, hi = { b.max.x, b.max.y, b.max.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-9f) { if (o[i] < lo[i] || o[i] > hi[i]) return false; continue; }
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			// A ray that starts inside a box does not hit it.
			if (near > far || near < 0f) return false;
			hit = near;
			return true;
		}
	}
}

// Stand-in for the Unity engine (UnityEngine): cameras, renderers, GUI, audio, animation and
// particles as plain state, written from how the game's scripts use them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		Dictionary<string, float> floats = new Dictionary<string, float>();
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public Material(string name) { this.name = name; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public void SetFloat(string property, float value) { floats[property] = value; }
		public float GetFloat(string property) { float v; return floats.TryGetValue(property, out v) ? v : 0; }
		public void SetColor(string property, Color value) { colors[property] = value; }
		public Color GetColor(string property) { Color c; return colors.TryGetValue(property, out c) ? c : Color.white; }
	}

	public class Texture : Object { }
	public class Texture2D : Texture { public Texture2D(string name) { this.name = name; } }

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Bounds bounds;
		public void RecalculateBounds()
		{
			if (vertices.Length == 0) { bounds = new Bounds(); return; }
			Bounds b = new Bounds(vertices[0], Vector3.zero);
			foreach (Vector3 v in vertices) b.Encapsulate(v);
			bounds = b;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] slots = new Material[] { new Material("Default") };
		public Material material { get { return slots[0]; } set { slots[0] = value; } }
		// A copy of the slots: an edit shows only once the array is set back.
		public Material[] materials { get { return (Material[])slots.Clone(); } set { slots = (Material[])value.Clone(); } }
		/// <summary>
		/// This is always a unit box around the transform, whatever the mesh, unlike Unity, which
		/// bounds the mesh itself.
		/// </summary>
		public Bounds bounds { get { return Bounds.Around(transform.localToWorldMatrix, Vector3.zero, Vector3.one); } }
	}
	public class MeshRenderer : Renderer { }

	public class Light : Behaviour { public float intensity = 1; }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60, nearClipPlane = 0.3f, farClipPlane = 1000;
		bool customProjection;
		Matrix4x4 projection;

		public static Camera main
		{
			get
			{
				foreach (Component c in Engine.AllComponents())
					if (c is Camera && ((Camera)c).enabled && c.tag == "MainCamera") return (Camera)c;
				return null;
			}
		}

		public Matrix4x4 projectionMatrix
		{
			get { return customProjection ? projection : Matrix4x4.Perspective(fieldOfView, (float)Screen.width / Screen.height, nearClipPlane, farClipPlane); }
			set { projection = value; customProjection = true; }
		}

		public void ResetProjectionMatrix() { customProjection = false; }

		public Matrix4x4 worldToCameraMatrix
		{
			get
			{
				Matrix4x4 flip = Matrix4x4.identity;
				flip.m22 = -1;
				return flip * Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse;
			}
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Matrix4x4 toWorld = (projectionMatrix * worldToCameraMatrix).inverse;
			float x = position.x / Screen.width * 2 - 1, y = position.y / Screen.height * 2 - 1;
			Vector3 near = toWorld.MultiplyPoint(new Vector3(x, y, -1)), far = toWorld.MultiplyPoint(new Vector3(x, y, 1));
			return new Ray(near, far - near);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 eye = worldToCameraMatrix.MultiplyPoint(position);
			Vector4 clip = projectionMatrix * new Vector4(eye.x, eye.y, eye.z, 1);
			return new Vector3((clip.x / clip.w + 1) / 2 * Screen.width, (clip.y / clip.w + 1) / 2 * Screen.height, -eye.z);
		}

		internal bool Sees(Bounds b) { return GeometryUtility.TestPlanesAABB(GeometryUtility.CalculateFrustumPlanes(this), b); }
	}

	public static class GeometryUtility
	{
		// Left, right, bottom, top, near and far, their normals pointing inside.
		public static Plane[] CalculateFrustumPlanes(Camera camera)
		{
			Matrix4x4 m = camera.projectionMatrix * camera.worldToCameraMatrix;
			Plane[] planes = new Plane[6];
			for (int i = 0; i < 6; i++)
			{
				int row = i / 2;
				float s = i % 2 == 0 ? 1 : -1;
				Vector3 n = new Vector3(m[3, 0] + s * m[row, 0], m[3, 1] + s * m[row, 1], m[3, 2] + s * m[row, 2]);
				float d = m[3, 3] + s * m[row, 3], len = n.magnitude;
				planes[i] = new Plane(n / len, d / len);
			}
			return planes;
		}

		public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
		{
			foreach (Plane p in planes)
			{
				Vector3 corner = bounds.center + Vector3.Scale(bounds.extents, new Vector3(Mathf.Sign(p.normal.x), Mathf.Sign(p.normal.y), Mathf.Sign(p.normal.z)));
				if (Vector3.Dot(p.normal, corner) + p.distance < 0) return false;
			}
			return true;
		}
	}

	public class GUIStyle { }

	public static class GUI
	{
		internal static List<string> items = new List<string>();
		public static void Label(Rect position, string text, GUIStyle style) { Label(position, text); }
		/// <summary>
		/// Nothing is drawn in this stub: each label only adds a line of text to items.
		/// </summary>
		public static void Label(Rect position, string text) { items.Add("label \"" + text + "\" at " + position); }
	}

	public static class GUILayout
	{
		static Rect area;
		static int row;
		public static void BeginArea(Rect screenRect) { area = screenRect; row = 0; }
		public static void EndArea() { }
		// Rows stacked in the area; pressed when mouse button 0 goes down inside it.
		public static bool Button(string text)
		{
			Rect r = new Rect(area.x, area.y + row++ * 22, area.width, 20);
			GUI.items.Add("button \"" + text + "\" at " + r);
			Vector3 m = Input.mousePosition;
			return Input.GetMouseButtonDown(0) && r.Contains(new Vector2(m.x, Screen.height - m.y));
		}
	}

	public static class Graphics
	{
		public static void DrawTexture(Rect screenRect, Texture texture, Material mat)
		{
			GUI.items.Add(string.Format("texture {0} cutoff {1:F2} at {2}", texture ? texture.name : "none", mat ? mat.GetFloat("_Cutoff") : 0, screenRect));
		}
	}

	public class GUIText : Behaviour
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class GUITexture : Behaviour
	{
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class AudioClip : Object
	{
		public float length;
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public float time;
		public bool playOnAwake;
		float started = float.NegativeInfinity;

		internal override void OnWake() { if (playOnAwake) Play(); }
		public bool isPlaying { get { return clip && Time.time - started < clip.length - time; } }
		public void Play() { started = Time.time; }
		public void Stop() { started = float.NegativeInfinity; }
		/// <summary>
		/// One-shots play nothing in this stub, unlike Unity, which plays the clip over the source.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
		public void PlayOneShot(AudioClip clip) { }
	}

	public class AnimationClip : Object
	{
		public float length;
		public AnimationClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AnimationState
	{
		public string name;
		public float time, speed = 1, length;
		public bool enabled;
	}

	public class Animation : Behaviour
	{
		List<AnimationState> states = new List<AnimationState>();

		public void AddClip(AnimationClip clip, string newName)
		{
			states.Add(new AnimationState { name = newName, length = clip.length });
		}
		public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }
		public bool isPlaying { get { return states.Exists(s => s.enabled); } }
		public bool Play() { return states.Count > 0 && Play(states[0].name); }
		/// <summary>
		/// Other playing states keep running here, whereas Unity's Play by default stops the other
		/// animations on the same layer.
		/// </summary>
		public bool Play(string animation)
		{
			AnimationState s = this[animation];
			if (s == null) return false;
			s.enabled = true;
			return true;
		}
		public void Stop() { foreach (AnimationState s in states) { s.enabled = false; s.time = 0; } }

		// A playing state runs at its speed and stops at the clip's end.
		internal void Advance(float dt)
		{
			if (!enabled) return;
			foreach (AnimationState s in states)
				if (s.enabled)
				{
					s.time += dt * s.speed;
					if (s.time >= s.length) { s.enabled = false; s.time = 0; }
				}
		}
	}

	public class ParticleEmitter : Component
	{
		public bool emit;
		public float minEnergy, maxEnergy;
		public Vector3 worldVelocity;
		/// <summary>
		/// Emit adds no particles here, unlike Unity.
		/// </summary>
		public void Emit() { }
	}

	public class ParticleSystem : Component { public bool enableEmission = true; }

	public static class RenderSettings { public static Color fogColor = Color.white; }

	public static class QualitySettings
	{
		static int level = 3;
		public static string[] names = new string[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = index; }
		public static int GetQualityLevel() { return level; }
	}
}

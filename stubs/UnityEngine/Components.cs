// Stand-in for the game engine's built-in components (UnityEngine): audio, animation, particles,
// plain trigger physics and ground, cameras, materials, lights, gizmos and attributes. Nothing is
// rendered and no sound is made.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public float pitch = 1;
		public bool ignoreListenerVolume;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true until Stop, unlike Unity, where it turns false when the clip ends;
		/// PlayOneShot does nothing in this stub.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip oneShot) { }
	}

	public class Animator : Behaviour
	{
		Dictionary<int, object> parameters = new Dictionary<int, object>();

		public static int StringToHash(string name)
		{
			unchecked
			{
				int h = (int)2166136261;
				foreach (char ch in name) h = (h ^ ch) * 16777619;
				return h;
			}
		}
		public void SetBool(int id, bool value) { parameters[id] = value; }
		public void SetFloat(int id, float value) { parameters[id] = value; }
		public void SetInteger(int id, int value) { parameters[id] = value; }
		/// <summary>
		/// Parameters are only stored and no state machine runs, so a trigger stays set instead of
		/// being consumed by a transition as in Unity.
		/// </summary>
		public void SetTrigger(int id) { parameters[id] = true; }
		internal override void ResetCopy() { base.ResetCopy(); parameters = new Dictionary<int, object>(); }
	}

	/// <summary>A clip is a length plus events: at each event's time its function is sent as a message.</summary>
	public class AnimationClip : Object
	{
		public float length;
		public List<KeyValuePair<float, string>> events = new List<KeyValuePair<float, string>>();
		public AnimationClip(string name, float length) { this.name = name; this.length = length; }
		public AnimationClip AddEvent(float time, string functionName)
		{
			events.Add(new KeyValuePair<float, string>(time, functionName));
			return this;
		}
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		float playTime;
		int nextEvent;
		public bool isPlaying { get; private set; }

		public bool Play()
		{
			if (clip == null) return false;
			isPlaying = true;
			playTime = 0;
			nextEvent = 0;
			return true;
		}
		public void Stop() { isPlaying = false; }

		void OnEnable() { if (playAutomatically) Play(); }

		internal override void EngineUpdate()
		{
			if (!isPlaying) return;
			playTime += Time.deltaTime;
			AnimationClip playing = clip;
			while (isPlaying && clip == playing && nextEvent < clip.events.Count && clip.events[nextEvent].Key <= playTime)
				gameObject.SendMessage(clip.events[nextEvent++].Value, null);
			// This stub has no wrap mode: a clip always plays once and stops after its last event
			// and its length, whereas Unity's Animation can loop.
			if (isPlaying && clip == playing && nextEvent >= clip.events.Count && playTime >= clip.length) isPlaying = false;
		}
	}

	public class ParticleSystem : Component
	{
		public float lifetime = 1;
		float aliveUntil = -1;
		Color startColorField = Color.white;

		public struct MainModule
		{
			ParticleSystem system;
			internal MainModule(ParticleSystem system) { this.system = system; }
			public Color startColor { get { return system.startColorField; } set { system.startColorField = value; } }
		}

		public MainModule main { get { return new MainModule(this); } }
		/// <summary>
		/// No particles exist in this stub; Emit ignores its count and, like Play, only keeps
		/// IsAlive true for lifetime seconds.
		/// </summary>
		public void Emit(int count) { aliveUntil = Time.time + lifetime; }
		public void Play() { aliveUntil = Time.time + lifetime; }
		public void Clear() { aliveUntil = -1; }
		public bool IsAlive() { return Time.time < aliveUntil; }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
	}

	/// <summary>An axis-aligned box from the world position and lossy scale; rotation is ignored.</summary>
	public class Collider : Component
	{
		static int nextId;
		internal int id = nextId++;
		public bool enabled = true;
		public bool isTrigger;

		public Collider() { Physics.colliders.Add(this); }

		protected virtual Vector3 LocalCenter { get { return Vector3.zero; } }
		protected virtual Vector3 LocalSize { get { return Vector3.one; } }

		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				Vector3 size = Vector3.Scale(LocalSize, s);
				return new Bounds(transform.position + Vector3.Scale(LocalCenter, s), new Vector3(Math.Abs(size.x), Math.Abs(size.y), Math.Abs(size.z)));
			}
		}

		internal override void ResetCopy() { id = nextId++; Physics.colliders.Add(this); }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		protected override Vector3 LocalCenter { get { return center; } }
		protected override Vector3 LocalSize { get { return size; } }
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2;
		protected override Vector3 LocalCenter { get { return center; } }
		/// <summary>
		/// The capsule is treated as an upright box, one diameter wide and at least one diameter
		/// tall, unlike Unity's rounded capsule, whose direction may also be X or Z.
		/// </summary>
		protected override Vector3 LocalSize { get { return new Vector3(radius * 2, Math.Max(height, radius * 2), radius * 2); } }
	}

	public class CharacterController : CapsuleCollider
	{
		public float stepOffset = 0.3f;
		public bool isGrounded { get; private set; }

		/// <summary>Moves, then stands on the highest top of a solid collider underneath that it may step onto.</summary>
		public void Move(Vector3 motion)
		{
			float before = bounds.min.y;
			transform.position += motion;
			Bounds me = bounds;
			float reach = Math.Max(before, me.min.y) + stepOffset;
			float ground = float.MinValue;
			// Walls beside the character never block it in this stub, and Move returns nothing,
			// whereas Unity's Move stops at obstacles and returns collision flags.
			foreach (Collider c in Physics.colliders)
			{
				if (c == this || !c.enabled || c.isTrigger || !c.gameObject.activeInHierarchy) continue;
				if (Physics.Ignored(gameObject.layer, c.gameObject.layer) || Physics.BodyOf(c) == gameObject) continue;
				Bounds b = c.bounds;
				if (b.min.x > me.max.x || b.max.x < me.min.x || b.min.z > me.max.z || b.max.z < me.min.z) continue;
				if (b.max.y <= reach && b.max.y > ground) ground = b.max.y;
			}
			isGrounded = ground > float.MinValue && me.min.y <= ground + 0.01f;
			if (isGrounded && me.min.y < ground) transform.position += new Vector3(0, ground - me.min.y, 0);
		}
	}

	public static class Physics
	{
		internal static List<Collider> colliders = new List<Collider>();
		static HashSet<(int, int)> ignored = new HashSet<(int, int)>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		public static void IgnoreLayerCollision(int layer1, int layer2) { IgnoreLayerCollision(layer1, layer2, true); }
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
		{
			if (ignore) { ignored.Add((layer1, layer2)); ignored.Add((layer2, layer1)); }
			else { ignored.Remove((layer1, layer2)); ignored.Remove((layer2, layer1)); }
		}

		internal static bool Ignored(int a, int b) { return ignored.Contains((a, b)); }

		internal static GameObject BodyOf(Collider c)
		{
			for (Transform t = c.transform; t != null; t = t.parent)
				if (t.gameObject.GetComponent(typeof(CharacterController)) != null || t.gameObject.GetComponent(typeof(Rigidbody)) != null)
					return t.gameObject;
			return null;
		}

		internal static void Reset() { colliders.Clear(); touching.Clear(); ignored.Clear(); }

		internal static void Simulate()
		{
			colliders.RemoveAll(c => c.destroyed);
			var live = colliders.Where(c => c.enabled && c.gameObject.activeInHierarchy).Select(c => (c, body: BodyOf(c))).ToList();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			foreach (var (a, aBody) in live.Where(x => x.body != null))
			{
				Bounds ab = a.bounds;
				foreach (var (b, bBody) in live)
				{
					if (a == b || (!a.isTrigger && !b.isTrigger) || Ignored(a.gameObject.layer, b.gameObject.layer)) continue;
					if (bBody == aBody || (bBody != null && b.id < a.id)) continue;
					if (ab.Intersects(b.bounds)) now.Add(a.id < b.id ? (a, b) : (b, a));
				}
			}
			foreach (var pair in now.OrderBy(p => p.Item1.id).ThenBy(p => p.Item2.id))
			{
				// Only trigger messages are sent: there is no OnTriggerExit when a pair separates
				// and no collision message for two solid colliders, unlike Unity.
				string message = touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter";
				if (pair.Item1.gameObject.activeInHierarchy) Host.Send(pair.Item1.gameObject, message, pair.Item2, true, false);
				if (pair.Item2.gameObject.activeInHierarchy) Host.Send(pair.Item2.gameObject, message, pair.Item1, true, false);
			}
			touching = now;
		}
	}

	public class Camera : Behaviour
	{
		static Camera cachedMain;
		public Rect rect = new Rect(0, 0, 1, 1);
		public float fieldOfView = 60;
		public float farClipPlane = 1000;
		public int cullingMask = -1;

		public static Camera main
		{
			get
			{
				if (cachedMain == null || !cachedMain.gameObject.activeInHierarchy || cachedMain.tag != "MainCamera")
				{
					GameObject go = GameObject.FindWithTag("MainCamera");
					cachedMain = go == null ? null : go.GetComponent<Camera>();
				}
				return cachedMain;
			}
		}

		float Focal { get { return Screen.height * 0.5f / (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3(Screen.width * 0.5f + v.x * Focal / v.z, Screen.height * 0.5f + v.y * Focal / v.z, v.z);
		}

		internal bool Sees(GameObject go)
		{
			Vector3 p = WorldToScreenPoint(go.transform.position);
			return (cullingMask & (1 << go.layer)) != 0 && p.z > 0 && p.z <= farClipPlane && p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 v = new Vector3((position.x - Screen.width * 0.5f) * position.z / Focal, (position.y - Screen.height * 0.5f) * position.z / Focal, position.z);
			return transform.position + transform.rotation * v;
		}
	}

	public class Texture : Object
	{
		public Texture(string name) { this.name = name; }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		Dictionary<string, float> floats = new Dictionary<string, float>();
		public Material(string name) { this.name = name; }
		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
		public float GetFloat(string propertyName) { return floats.TryGetValue(propertyName, out float v) ? v : 0; }
	}

	public enum LightShadows { None, Hard, Soft }

	public class Light : Behaviour
	{
		public LightShadows shadows = LightShadows.Soft;
		public Color color = Color.white;
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawCube(Vector3 center, Vector3 size) { }
	}
}

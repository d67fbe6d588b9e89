using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Helpers that lay out scene objects: named objects with components, blank placeholders, and one
/// reflective fill for the widget fields a script leaves empty.
/// </summary>
public static class SceneKit
{
	/// <summary>Named components that a filled field of that type is pointed at instead of a new blank.</summary>
	public static Dictionary<Type, Object> shared = new Dictionary<Type, Object>();

	public static GameObject Make(string name, Transform parent, float x = 0, float y = 0, float z = 0, int layer = 0)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, y, z);
		go.layer = layer;
		return go;
	}

	public static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

	public static T Make<T>(string name, Transform parent, float x = 0, float y = 0, float z = 0, int layer = 0) where T : Component
	{
		return Make(name, parent, x, y, z, layer).AddComponent<T>();
	}

	public static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool isTrigger)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.center = center;
		box.size = size;
		box.isTrigger = isTrigger;
		return box;
	}

	public static UIPlayTween Tween(GameObject trigger, GameObject target, int direction = 1)
	{
		UIPlayTween tween = trigger.GetComponent<UIPlayTween>();
		if (tween == null || tween.tweenTarget != null) tween = trigger.AddComponent<UIPlayTween>();
		tween.tweenTarget = target;
		tween.playDirection = direction;
		return tween;
	}

	public static ButtonMessage Button(GameObject go, GameObject target, string functionName)
	{
		ButtonMessage button = go.AddComponent<ButtonMessage>();
		button.assignTarget = target;
		button.functionName = functionName;
		return button;
	}

	public static Animation Clip(GameObject go, string name, float length, params object[] events)
	{
		Animation anim = go.AddComponent<Animation>();
		anim.clip = new AnimationClip(name, length);
		for (int i = 0; i < events.Length; i += 2)
			anim.clip.AddEvent(Convert.ToSingle(events[i]), (string)events[i + 1]);
		return anim;
	}

	public static T[] Array<T>(int count, Func<int, T> make)
	{
		T[] arr = new T[count];
		for (int i = 0; i < count; i++) arr[i] = make(i);
		return arr;
	}

	/// <summary>
	/// Fills every empty public field of holder (widgets, objects, placeholders and serializable
	/// groups) with a blank named after the field, under parentFor(field) or parent. A UILocalize
	/// shares its GameObject with the UILabel or GameObject field of the same name without the
	/// Localize/Key ending; a trigger_ field gets a UIPlayTween.
	/// </summary>
	public static void Fill(object holder, Transform parent, Func<FieldInfo, Transform> parentFor = null)
	{
		List<FieldInfo> fields = new List<FieldInfo>(holder.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public));
		fields.Sort((a, b) => Rank(a).CompareTo(Rank(b)));
		foreach (FieldInfo f in fields)
		{
			if (f.GetValue(holder) != null || f.IsDefined(typeof(HideInInspector)) || f.IsDefined(typeof(NonSerializedAttribute))) continue;
			if (f.DeclaringType.Namespace == "UnityEngine" || f.FieldType.IsArray || f.FieldType.IsValueType || f.FieldType == typeof(string)) continue;
			Transform where = (parentFor == null ? null : parentFor(f)) ?? GroupOf(holder, f, fields) ?? parent;
			object value = Blank(holder, f, fields, where, parentFor);
			if (value != null) f.SetValue(holder, value);
		}
	}

	static int Rank(FieldInfo f) { return f.FieldType == typeof(GameObject) ? 0 : f.FieldType == typeof(UILocalize) ? 2 : 1; }

	/// <summary>The GameObject field that groups f by name: hud_TotalDisLabelObj holds hud_TotalDisLabel,
	/// hud_LifeTimerGroup holds hud_LifeTimerLabel.</summary>
	static Transform GroupOf(object holder, FieldInfo f, List<FieldInfo> fields)
	{
		foreach (FieldInfo g in fields)
		{
			if (g == f || g.FieldType != typeof(GameObject) || !(g.GetValue(holder) is GameObject go)) continue;
			string prefix = g.Name.EndsWith("Group") ? g.Name.Substring(0, g.Name.Length - 5) : g.Name.EndsWith("Obj") ? g.Name.Substring(0, g.Name.Length - 3) : null;
			if (prefix != null && f.Name.StartsWith(prefix) && !(f.FieldType == typeof(GameObject) && f.Name.EndsWith("Group"))) return go.transform;
		}
		return null;
	}

	static object Blank(object holder, FieldInfo f, List<FieldInfo> fields, Transform parent, Func<FieldInfo, Transform> parentFor)
	{
		Type t = f.FieldType;
		if (shared.TryGetValue(t, out Object known)) return known;
		if (t == typeof(AudioClip)) return new AudioClip(f.Name);
		if (t == typeof(Material)) return new Material(f.Name);
		if (t == typeof(Texture)) return new Texture(f.Name);
		if (Attribute.IsDefined(t, typeof(SerializableAttribute)) && !typeof(Object).IsAssignableFrom(t))
		{
			object group = Activator.CreateInstance(t);
			Fill(group, Make(f.Name, parent).transform, parentFor);
			return group;
		}
		if (t == typeof(UILocalize))
		{
			GameObject host = null;
			foreach (string ending in new[] { "Localize", "Key" })
			{
				FieldInfo twin = f.Name.EndsWith(ending) ? fields.Find(x => x.Name == f.Name.Substring(0, f.Name.Length - ending.Length)) : null;
				object v = twin == null ? null : twin.GetValue(holder);
				if (v is GameObject g) host = g;
				else if (v is Component c) host = c.gameObject;
			}
			if (host == null) host = Make(f.Name, parent);
			if (host.GetComponent<UILabel>() == null) host.AddComponent<UILabel>();
			return host.AddComponent<UILocalize>();
		}
		if (!typeof(Object).IsAssignableFrom(t)) return null;
		GameObject go = Make(f.Name, parent);
		if (t == typeof(GameObject))
		{
			if (f.Name.StartsWith("trigger_")) go.AddComponent<UIPlayTween>();
			return go;
		}
		if (t == typeof(Transform)) return go.transform;
		return go.AddComponent(t);
	}
}

// Stand-in for the UI plug-in's widgets (global namespace, as the plug-in has them): widgets, labels,
// sprites, sliders, grids, key navigation, tweens and the UI camera. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int width = 100;
	public int height = 100;
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName = "";
	public float fillAmount = 1;
	public void MakePixelPerfect() { }
}

public class EventDelegate
{
	MonoBehaviour target;
	string methodName;

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	public void Execute()
	{
		target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null).Invoke(target, null);
	}
}

public class UISlider : MonoBehaviour
{
	float current;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	public float value
	{
		get { return current; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == current) return;
			current = v;
			foreach (EventDelegate d in onChange) d.Execute();
		}
	}
}

/// <summary>Plays its tween when clicked: forward opens the target (switched off and on again, so it
/// starts from the beginning), reverse closes it.</summary>
public class UIPlayTween : MonoBehaviour
{
	public GameObject tweenTarget;
	public int playDirection = 1;

	void OnClick()
	{
		if (!enabled) return;
		if (playDirection >= 0) Debug.Log("play " + name);
		if (tweenTarget == null) return;
		tweenTarget.SetActive(false);
		if (playDirection >= 0) tweenTarget.SetActive(true);
	}
}

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200;
	public float cellHeight = 200;
	public int maxPerLine;
}

public class UIKeyNavigation : MonoBehaviour
{
	public GameObject onLeft;
	public GameObject onRight;
	public GameObject onUp;
	public GameObject onDown;
}

public class TweenScale : MonoBehaviour
{
}

public class UICamera : MonoBehaviour
{
	public KeyCode submitKey1 = KeyCode.None;
	public KeyCode cancelKey1 = KeyCode.None;
	public static bool IsHighlighted(GameObject go) { return false; }
}

// Stand-in for the NGUI kit: labels, sprites, bars, tweens, a follower and floating HUD text.
// Nothing is drawn; values, timings and callbacks work as the scripts expect.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text { get; set; } = "";
}

public class UISprite : MonoBehaviour
{
	public string spriteName { get; set; } = "";
}

public class UIProgressBar : MonoBehaviour
{
	float current = 1;
	public int numberOfSteps;
	public List<Action> onChange = new List<Action>();

	public float value
	{
		get => current;
		set
		{
			float v = Mathf.Clamp(value, 0, 1);
			if (numberOfSteps > 1) v = (float)Math.Round(v * (numberOfSteps - 1)) / (numberOfSteps - 1);
			if (v == current) return;
			current = v;
			onChange.ForEach(a => a());
		}
	}
}

public class UISlider : UIProgressBar { }

/// <summary>Plays between 0 and 1 over duration seconds of real time, then calls onFinished.</summary>
public class UITweener : MonoBehaviour
{
	public float duration = 1;
	public List<Action> onFinished = new List<Action>();
	internal float factor;
	int direction = 1;

	/// <summary>
	/// Tweeners start disabled here and wait for Play. In NGUI a tweener is an ordinary component
	/// that starts enabled, so it plays as soon as its object is active.
	/// </summary>
	public UITweener() { isEnabled = false; }

	public void PlayForward() => Play(true);
	public void PlayReverse() => Play(false);

	public void Play(bool forward)
	{
		if (forward && direction == 1 && (enabled || factor >= 1)) return;
		direction = forward ? 1 : -1;
		enabled = true;
	}

	void Update()
	{
		factor = Mathf.Clamp(factor + direction / 60f / duration, 0, 1);
		if (factor > 0 && factor < 1) return;
		enabled = false;
		onFinished.ForEach(a => a());
	}
}

public class TweenTransform : UITweener { }
public class TweenColor : UITweener { }
public class UIPlayTween : UITweener { }

public class UIFollowTarget : MonoBehaviour
{
	public Transform target;

	void LateUpdate()
	{
		if (target) transform.position = target.position;
	}
}

public class HUDText : MonoBehaviour
{
	public void Add(object text, Color color, float stayDuration)
	{
		GameObject label = new GameObject("HUD label");
		label.transform.parent = transform;
		label.AddComponent<UILabel>().text = text.ToString();
		Destroy(label, stayDuration);
	}
}

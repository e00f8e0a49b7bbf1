// Replacement for the user-interface widget plug-in's tweens (TweenColor, TweenAlpha): Toggle plays toward the other end over duration seconds.
using UnityEngine;

public abstract class UITweener : MonoBehaviour {
	public float duration = 1f;
	float factor;     // 0 at from, 1 at to
	float direction = -1f; // the first Toggle plays toward to
	bool playing;

	public void Toggle() {
		direction = -direction;
		playing = true;
	}

	protected void Update() {
		if (!playing) return;
		factor += duration > 0 ? direction * Time.deltaTime / duration : direction;
		if (factor <= 0 || factor >= 1) {
			factor = Mathf.Clamp01(factor);
			playing = false;
		}
		Apply(factor);
	}

	protected abstract void Apply(float f);
}

/// Moves the colour of the widget on its object.
public class TweenColor : UITweener {
	public Color from = new Color(1, 1, 1, 1);
	public Color to = new Color(1, 0, 0, 1);

	protected override void Apply(float f) {
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.color = Color.Lerp(from, to, f);
	}
}

/// Moves the alpha of the widget on its object (its own value if there is none); alpha reads and sets it directly.
public class TweenAlpha : UITweener {
	public float from = 0f;
	public float to = 1f;
	float ownAlpha = 1f;

	public float alpha {
		get { UIWidget w = GetComponent<UIWidget>(); return w != null ? w.alpha : ownAlpha; }
		set { UIWidget w = GetComponent<UIWidget>(); if (w != null) w.alpha = value; else ownAlpha = value; }
	}

	protected override void Apply(float f) { alpha = Mathf.Lerp(from, to, f); }
}

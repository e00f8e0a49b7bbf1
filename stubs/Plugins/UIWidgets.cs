// Replacement for the user-interface widget plug-in's widgets (UIWidget, UILabel, UISprite, UIPanel, UIInput): plain data components, nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour {
	public Color color = new Color(1, 1, 1, 1);

	public float alpha {
		get { return color.a; }
		set { color = new Color(color.r, color.g, color.b, value); }
	}
}

public class UILabel : UIWidget {
	public string text = "";
}

public class UISprite : UIWidget {
	public string spriteName = "";
}

public class UIPanel : MonoBehaviour { }

/// Text box; while selected it takes the typed characters ('\b' removes the last one), and Return hands its text to onSubmit.
public class UIInput : MonoBehaviour {
	public string mText = "";
	public bool selected;
	public System.Action<string> onSubmit;

	public string text {
		get { return mText; }
		set { mText = value ?? ""; }
	}

	void Update() {
		if (!selected) return;
		foreach (char c in Input.inputString) text = c != '\b' ? mText + c : mText.Length > 0 ? mText.Substring(0, mText.Length - 1) : mText;
		if (Input.GetKeyDown(Keys.Return) && onSubmit != null) onSubmit(text);
	}
}

// Stand-in for NGUI's widgets and plain UI components (UIRect, UIWidget, UILabel, UISprite, UIAtlas, UIPanel, UIProgressBar, UISlider, UIInput, UIToggle, UIButtonColor, UIButton, UIButtonScale, UIImageButton, UISpriteAnimation, UICamera): the values the game sets are kept and read back; nothing is drawn.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Center }

	public Color color = Color.white;
	public Pivot pivot = Pivot.Center;
	public int depth;
	public int width = 100;
	public int height = 100;

	public Vector2 localSize { get { return new Vector2(width, height); } }

	public override float alpha
	{
		get { return color.a; }
		set { Color c = color; c.a = value; color = c; }
	}

	// No sprite or font sizes exist here, so the size stays as set.
	public void MakePixelPerfect() { }

	public void MarkAsChanged() { }
}

public class UILabel : UIWidget
{
	public Color effectColor = new Color(0f, 0f, 0f, 1f);
	string mText = "";

	// As in NGUI, a label never holds null: null reads back as "".
	public string text { get { return mText; } set { mText = value ?? ""; } }
}

public class UISprite : UIWidget
{
	public enum Type { Simple, Sliced }

	public UIAtlas atlas;
	public string spriteName;
	public Type type = Type.Simple;
	float mFill = 1f;

	public float fillAmount { get { return mFill; } set { mFill = Mathf.Clamp(value, 0f, 1f); } }
}

public class UIAtlas : MonoBehaviour
{
}

public class UIPanel : UIRect
{
	public int depth;
	public Vector4 clipRange;
	float mAlpha = 1f;

	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp(value, 0f, 1f); } }
}

public class UIProgressBar : MonoBehaviour
{
	public Transform thumb;
	float mValue = 1f;

	public float value { get { return mValue; } set { mValue = Mathf.Clamp(value, 0f, 1f); } }
}

public class UISlider : UIProgressBar
{
}

public class UIInput : MonoBehaviour
{
	string mValue = "";

	public string value { get { return mValue; } set { mValue = value ?? ""; } }
}

// value starts as startsActive when the toggle starts; before that, setting value sets startsActive. A click flips it.
public class UIToggle : MonoBehaviour
{
	public bool startsActive;
	bool mStarted;
	bool mValue;

	public bool value
	{
		get { return mStarted ? mValue : startsActive; }
		set { if (mStarted) mValue = value; else startsActive = value; }
	}

	void Start()
	{
		if (mStarted) return;
		mStarted = true;
		mValue = startsActive;
	}

	void OnClick()
	{
		if (enabled) value = !value;
	}
}

public class UIButtonColor : MonoBehaviour
{
	public Color disabledColor = Color.grey;
}

public class UIButton : UIButtonColor
{
}

public class UIButtonScale : MonoBehaviour
{
}

public class UIImageButton : MonoBehaviour
{
}

public class UISpriteAnimation : MonoBehaviour
{
}

// The UI camera: the game reads these statics; a scene or a test sets them.
public class UICamera : MonoBehaviour
{
	public static Camera currentCamera;
	public static Camera mainCamera;
}

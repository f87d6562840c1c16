// Stand-in for the NGUI UI toolkit: widgets hold their state, tweens run over frames from `from`
// to `to` and call their onFinished callbacks, NGUITools works on the object model, and
// Localization answers the key itself where it has no text (no language files exist here).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();
	internal readonly Callback callback;
	public EventDelegate(Callback callback) { this.callback = callback; }
}

public class SpringPanel
{
	public delegate void OnFinished();
}

public class UIRect : MonoBehaviour
{
	protected float ownAlpha = 1f;
	public virtual float alpha { get { return ownAlpha; } set { ownAlpha = value; } }
}

public class UIWidget : UIRect
{
	public Color color { get; set; } = Color.white;
	public int width { get; set; } = 100;
	public int height { get; set; } = 100;
	public override float alpha { get { return color.a; } set { Color c = color; c.a = value; color = c; } }
}

public class UILabel : UIWidget
{
	public string text { get; set; } = "";
}

public class UISprite : UIWidget { }

public class UITexture : UIWidget
{
	public Texture mainTexture { get; set; }
}

public class UI2DSprite : UIWidget
{
	public Sprite sprite2D { get; set; }
}

public class UI2DSpriteAnimation : MonoBehaviour
{
	public Sprite[] frames;
}

public class UIPanel : UIRect
{
	public int depth { get; set; }
	public int sortingOrder { get; set; }
	public Vector2 clipOffset { get; set; }
}

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;
}

public class UIAtlas : MonoBehaviour
{
	public UIAtlas replacement { get; set; }
}

public class UIButtonColor : MonoBehaviour
{
	bool buttonEnabled = true;
	public virtual bool isEnabled { get { return buttonEnabled && enabled; } set { buttonEnabled = value; } }
}

public class UIButton : UIButtonColor { }

public class UIToggle : MonoBehaviour
{
	public bool value { get; set; }
}

public class UIProgressBar : MonoBehaviour
{
	public float value { get; set; }
}

public class UISlider : UIProgressBar { }

public class UIInput : MonoBehaviour
{
	/// <summary>The input whose event is being handled.</summary>
	public static UIInput current;
	public string value { get; set; } = "";
}

/// <summary>Centres a scroll view on one of its children, then calls onFinished.</summary>
public class UICenterOnChild : MonoBehaviour
{
	public SpringPanel.OnFinished onFinished;
	public GameObject centeredObject { get; private set; }
	public void CenterOn(Transform target)
	{
		centeredObject = target == null ? null : target.gameObject;
		if (onFinished != null) onFinished();
	}
}

/// <summary>A tween: after delay, factor runs from 0 to 1 (or back) in duration seconds of real time.</summary>
public abstract class UITweener : MonoBehaviour
{
	public static UITweener current;
	public float delay;
	public float duration = 1f;
	public int tweenGroup;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	float factor, startTime;
	int direction = 1;
	bool tweenStarted;

	protected UITweener() { enabledQuietly = false; }

	public void PlayForward() { Play(1); }
	public void PlayReverse() { Play(-1); }
	void Play(int dir)
	{
		direction = dir;
		enabled = true;
		Update();
	}

	public void ResetToBeginning()
	{
		tweenStarted = false;
		factor = direction < 0 ? 1f : 0f;
		OnUpdate(factor);
	}

	public void SetOnFinished(EventDelegate.Callback callback)
	{
		onFinished.Clear();
		onFinished.Add(new EventDelegate(callback));
	}

	void Update()
	{
		if (!tweenStarted) { tweenStarted = true; startTime = Time.time + delay; }
		if (Time.time < startTime) return;
		factor += (duration > 0f ? Time.unscaledDeltaTime / duration : 1f) * direction;
		if (factor >= 1f || factor <= 0f)
		{
			factor = Mathf.Clamp01(factor);
			OnUpdate(factor);
			enabled = false;
			UITweener before = current;
			current = this;
			foreach (EventDelegate d in onFinished.ToArray()) d.callback();
			current = before;
		}
		else OnUpdate(factor);
	}

	protected abstract void OnUpdate(float value);
}

public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;
	protected override void OnUpdate(float value)
	{
		UIRect rect = GetComponent<UIRect>();
		if (rect != null) rect.alpha = Mathf.Lerp(from, to, value);
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	protected override void OnUpdate(float value) { transform.localPosition = Vector3.Lerp(from, to, value); }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	protected override void OnUpdate(float value) { transform.localScale = Vector3.Lerp(from, to, value); }
}

public class TweenHeight : UITweener
{
	public int from = 100, to = 100;
	protected override void OnUpdate(float value)
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null) widget.height = Mathf.RoundToInt(Mathf.Lerp(from, to, value));
	}
}

public static class NGUITools
{
	public static float soundVolume { get; set; } = 1f;
	internal static void Reset() { soundVolume = 1f; UITweener.current = null; UIInput.current = null; Localization.language = "English"; }

	public static void SetActive(GameObject go, bool state) { if (go != null) go.SetActive(state); }
	public static bool GetActive(GameObject go) { return go != null && go.activeInHierarchy; }

	/// <summary>A copy of the prefab under the parent, at the parent's origin and on its layer.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab);
		go.transform.SetParent(parent.transform);
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		go.layer = parent.layer;
		return go;
	}

	/// <summary>The first active camera on an object of that layer.</summary>
	public static Camera FindCameraForLayer(int layer)
	{
		foreach (Camera camera in EngineHost.FindAll<Camera>())
			if (camera.isActiveAndEnabled && camera.gameObject.layer == layer) return camera;
		return null;
	}
}

public static class Localization
{
	static string current = "English";

	/// <summary>Switching the language tells every active object (OnLocalize), as NGUI does.</summary>
	public static string language
	{
		get { return current; }
		set
		{
			if (current == value) return;
			current = value;
			foreach (GameObject g in EngineHost.FindAll<MonoBehaviour>().Select(b => b.gameObject).Distinct().Where(g => g.activeInHierarchy).ToArray())
				g.SendMessage("OnLocalize", null, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>No language file exists here, so every key stands for its own text.</summary>
	public static string Get(string key) { return key; }
}

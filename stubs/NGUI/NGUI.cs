// Stand-in for the NGUI widgets and tweens that the scripts use (global namespace, as NGUI has them).
// Nothing is drawn: a widget holds its sprite name, text or texture.
using System.Collections.Generic;
using UnityEngine;

public class UISprite : MonoBehaviour
{
	public string spriteName;
}

public class UILabel : MonoBehaviour
{
	public string text = "";
}

public class UITexture : MonoBehaviour
{
	public Texture mainTexture;
}

// A target script and the name of its public method, as NGUI's inspector wires a button.
public class EventDelegate
{
	public MonoBehaviour target;
	public string methodName;

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}
}

public class UIButton : MonoBehaviour
{
	public bool isEnabled = true;
	public string normalSprite;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnClick()
	{
		if (!isEnabled) return;
		foreach (EventDelegate d in onClick)
			d.target.GetType().GetMethod(d.methodName).Invoke(d.target, null);
	}
}

// Moves its factor from 0 (from) to 1 (to) over duration while playing forward, back while reversed.
public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	protected float factor;
	bool forward;

	public void PlayForward() { forward = true; }
	public void PlayReverse() { forward = false; }

	void Update()
	{
		float step = duration > 0 ? Time.deltaTime / duration : 1f;
		factor = Mathf.Clamp01(factor + (forward ? step : -step));
		Apply();
	}

	protected virtual void Apply() { }
}

public class TweenAlpha : UITweener
{
	public float from;
	public float to = 1f;
	public float value { get { return Mathf.Lerp(from, to, factor); } }
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;
	public Vector3 value { get { return transform.localPosition; } }

	protected override void Apply() { transform.localPosition = Vector3.Lerp(from, to, factor); }
}

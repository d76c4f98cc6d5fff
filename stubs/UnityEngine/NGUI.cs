// Stand-in for the NGUI plug-in (global namespace): widgets hold their values, listeners and toggles
// call their handlers on a touch (the "OnClick" message the player sends), tweens run for their
// duration and then fire onFinished. Nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();
    readonly Callback callback;

    internal EventDelegate(Callback call) { callback = call; }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        EventDelegate d = new EventDelegate(callback);
        list.Add(d);
        return d;
    }

    internal static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate d in list.ToArray())
            if (d.callback != null) d.callback();
    }
}

public class UIRect : MonoBehaviour
{
    public virtual float alpha { get; set; } = 1f;
}

public class UIWidget : UIRect
{
    public enum AspectRatioSource { BasedOnWidth = 1, BasedOnHeight }

    public Color color = Color.white;
    public int depth;
    public int width = 100;
    public int height = 100;
    public AspectRatioSource keepAspectRatio;
    public float aspectRatio = 1f;

    public Vector2 localSize { get { return new Vector2(width, height); } }
    /// <summary>
    /// The body is empty, so the widget's width and height stay as they are; in NGUI this call
    /// resizes the widget to fit its sprite, texture or text.
    /// </summary>
    public virtual void MakePixelPerfect() { }
}

public class UIBasicSprite : UIWidget { }

public class UISprite : UIBasicSprite
{
    public UIAtlas atlas { get; set; }
    public string spriteName { get; set; } = "";
}

public class UITexture : UIBasicSprite
{
    public Texture mainTexture { get; set; }
    public Rect uvRect { get; set; } = new Rect(0, 0, 1, 1);
}

public class UILabel : UIWidget
{
    public string text { get; set; } = "";
}

public class UIAtlas : MonoBehaviour { }

public class UIPanel : UIRect { }

public class UIWidgetContainer : MonoBehaviour { }

public class UICamera : MonoBehaviour
{
    public LayerMask eventReceiverMask = -1;
    public static GameObject hoveredObject;
}

public class UIButtonColor : UIWidgetContainer { }

public class UIButton : UIButtonColor
{
    bool mEnabled = true;
    string mNormalSprite;

    /// <summary>A disabled button takes no touch.</summary>
    public bool isEnabled { get { return mEnabled && enabled; } set { mEnabled = value; } }

    /// <summary>The button's own sprite shows its normal sprite.</summary>
    public string normalSprite
    {
        get { return mNormalSprite; }
        set
        {
            mNormalSprite = value;
            UISprite sprite = gameObject.Find(typeof(UISprite)) as UISprite;
            if (sprite != null) sprite.spriteName = value;
        }
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public VoidDelegate onClick;

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener l = go.Find(typeof(UIEventListener)) as UIEventListener;
        return l ?? go.AddComponent<UIEventListener>();
    }

    void OnClick() { if (onClick != null) onClick(gameObject); }
}

/// <summary>A drag of this object (the player's "OnDragStart"/"OnDragEnd"): its start, and its release over the object under the touch.</summary>
public class UIDragDropItem : MonoBehaviour
{
    void OnDragStart() { OnDragDropStart(); }
    void OnDragEnd() { OnDragDropRelease(UICamera.hoveredObject); }

    protected virtual void OnDragDropStart() { }
    protected virtual void OnDragDropRelease(GameObject surface) { }
}

public class UIGrid : UIWidgetContainer
{
    public bool repositionNow;

    public void AddChild(Transform trans)
    {
        if (trans != null) trans.parent = transform;
    }

    /// <summary>Takes the child out of the grid's layout; it stays parented, as in NGUI.</summary>
    public bool RemoveChild(Transform t) { return t != null && t.parent == transform; }

    /// <summary>
    /// Only the flag is cleared and the children keep their positions, whereas NGUI's grid lays its
    /// children out in rows and columns here.
    /// </summary>
    void Reposition() { repositionNow = false; }

    void Update() { if (repositionNow) Reposition(); }
}

public class UIInput : MonoBehaviour
{
    public string value { get; set; } = "";
}

public class UIPopupList : UIWidgetContainer
{
    public List<string> items = new List<string>();
    public string value { get; set; } = "";
}

public class UIProgressBar : UIWidgetContainer
{
    Transform mThumb;
    public float value { get; set; }

    public Transform thumb
    {
        get { return mThumb ?? (mThumb = transform.FindChild("Thumb")); }
        set { mThumb = value; }
    }
}

public class UISlider : UIProgressBar { }

public class UIScrollBar : UISlider
{
    public float barSize { get; set; } = 1f;
}

public class UIScrollView : MonoBehaviour
{
    UIProgressBar mBar;

    public UIProgressBar verticalScrollBar
    {
        get { return mBar ?? (mBar = transform.FindChild("VerticalScrollBar").gameObject.GetComponent<UIScrollBar>()); }
        set { mBar = value; }
    }
}

public class UIToggle : UIWidgetContainer
{
    public List<EventDelegate> onChange = new List<EventDelegate>();
    bool mValue;

    public bool value
    {
        get { return mValue; }
        set
        {
            if (mValue == value) return;
            mValue = value;
            EventDelegate.Execute(onChange);
        }
    }

    void OnClick() { if (enabled) value = !value; }
}

public class UIPlaySound : MonoBehaviour
{
    public static bool bEffectOpen = true;
}

public class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    float mFactor;
    float mAmountPerDelta = 1f;

    // A tween in a scene starts still; it moves when played.
    public UITweener() { enabled = false; }

    public void PlayForward() { Play(true); }
    public void PlayReverse() { Play(false); }

    void Play(bool forward)
    {
        mAmountPerDelta = Math.Abs(mAmountPerDelta) * (forward ? 1 : -1);
        enabled = true;
    }

    void Update()
    {
        float delta = duration > 0 ? Time.deltaTime / duration : 1f;
        mFactor += mAmountPerDelta > 0 ? delta : -delta;
        if (mFactor > 1f || mFactor < 0f || duration == 0f)
        {
            mFactor = Mathf.Clamp01(mFactor);
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
    }
}

/// <summary>
/// The from and to values are never applied to any alpha, so the tween only waits out its duration
/// and fires onFinished; NGUI fades the widget between the two values.
/// </summary>
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;
}

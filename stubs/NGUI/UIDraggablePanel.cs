// Stand-in for the NGUI-style UI kit: UIDraggablePanel, a clipped panel moved by dragging.
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
    // Movement per frame that goes on after the finger lets go, halving each frame.
    protected Vector3 mMomentum = Vector3.zero;

    UICamera.MouseOrTouch mTouch;
    Vector2 mLastTotalDelta;
    bool mDragged;

    // Nothing to set up: the panel is looked up where it is used.
    protected virtual void Awake()
    {
    }

    protected virtual void LateUpdate()
    {
        if (mDragged)
        {
            mDragged = false;
            return;
        }
        if (mMomentum.sqrMagnitude > 0.0001f)
        {
            MoveRelative(mMomentum);
            mMomentum = 0.5f * mMomentum;
        }
        else
        {
            mMomentum = Vector3.zero;
        }
    }

    // A press stops the panel where it is.
    public void Press(bool pressed)
    {
        if (pressed)
        {
            Stop();
        }
    }

    // Follows the current touch: moves by how far it went since the last Drag of the same touch.
    public virtual void Drag()
    {
        UICamera.MouseOrTouch touch = UICamera.currentTouch;
        if (touch == null)
        {
            return;
        }
        if (touch != mTouch)
        {
            mTouch = touch;
            mLastTotalDelta = Vector2.zero;
        }
        Vector3 step = new Vector3(touch.totalDelta.x - mLastTotalDelta.x, touch.totalDelta.y - mLastTotalDelta.y, 0f);
        mLastTotalDelta = touch.totalDelta;
        MoveRelative(step);
        mMomentum = step;
        mDragged = true;
    }

    // Moves the panel and shifts its clip area back, so the area stays put and the contents scroll.
    public void MoveRelative(Vector3 relative)
    {
        transform.localPosition = transform.localPosition + relative;
        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null)
        {
            Vector4 c = panel.clipRange;
            panel.clipRange = new Vector4(c.x - relative.x, c.y - relative.y, c.z, c.w);
        }
    }

    // Scrolls back so the top of the contents meets the top of the clip area.
    public void ResetPosition()
    {
        mMomentum = Vector3.zero;
        UIPanel panel = GetComponent<UIPanel>();
        if (panel == null)
        {
            return;
        }
        Vector3 min;
        Vector3 max;
        if (!NGUIMath.BoundsOf(NGUIMath.Map(NGUIMath.WidgetCorners(transform), transform.worldToLocalMatrix), out min, out max))
        {
            return;
        }
        Vector4 c = panel.clipRange;
        MoveRelative(new Vector3(0f, c.y + c.w * 0.5f - max.y, 0f));
    }

    internal void Stop()
    {
        mMomentum = Vector3.zero;
    }
}

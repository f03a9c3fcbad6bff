// Stand-in for the NGUI-style UI kit: TweenColor, here setting the colour at once instead of over time.
using UnityEngine;

public class TweenColor : MonoBehaviour
{
    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        UIWidget widget = go.GetComponent<UIWidget>();
        if (widget != null)
        {
            widget.color = color;
        }
        TweenColor tween = go.GetComponent<TweenColor>();
        if (tween == null)
        {
            tween = go.AddComponent<TweenColor>();
        }
        return tween;
    }
}

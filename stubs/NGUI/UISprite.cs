// Stand-in for the NGUI-style UI kit: UISprite, a widget showing one atlas sprite.
using UnityEngine;

public class UISprite : UIWidget
{
    public enum Type
    {
        Simple,
        Sliced,
        Tiled,
        Filled,
    }

    public virtual Type type
    {
        get { return Type.Simple; }
    }

    public string spriteName { get; set; }

    public float fillAmount { get; set; } = 1f;
}

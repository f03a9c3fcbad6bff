// Stand-in for the NGUI-style UI kit: UIFilledSprite, a sprite drawn up to its fillAmount.
using UnityEngine;

public class UIFilledSprite : UISprite
{
    public override Type type
    {
        get { return Type.Filled; }
    }
}

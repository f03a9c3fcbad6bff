// Stand-in for the NGUI-style UI kit: UITexture, a widget showing a texture (mainTexture and material are UIWidget's).
using UnityEngine;

public class UITexture : UIWidget
{
}

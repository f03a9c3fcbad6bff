// Stand-in for the NGUI-style UI kit: UIAtlas, a sprite atlas that can be swapped for a replacement.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
    public UIAtlas replacement { get; set; }
}

// Stand-in for the NGUI-style UI kit: UISpriteAnimation, a sprite's frame animation (nothing is drawn; it holds its settings).
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
    int mFrame;

    public bool loop { get; set; } = true;

    public string namePrefix { get; set; }

    // Back to the first frame.
    public void Reset()
    {
        mFrame = 0;
    }
}

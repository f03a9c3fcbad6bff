// Stand-in for the NGUI-style UI kit: UISlider.
using UnityEngine;

public class UISlider : MonoBehaviour
{
    public float sliderValue { get; set; } = 1f;
}

// Stand-in for the NGUI-style UI kit: UIButton.
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public bool isEnabled { get; set; } = true;
}

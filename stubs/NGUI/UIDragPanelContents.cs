// Stand-in for the NGUI-style UI kit: UIDragPanelContents, marks contents that drag a draggable panel.
using UnityEngine;

public class UIDragPanelContents : MonoBehaviour
{
    public UIDraggablePanel draggablePanel;
}

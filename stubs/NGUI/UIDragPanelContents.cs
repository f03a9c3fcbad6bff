// Stand-in for the NGUI-style UI kit: UIDragPanelContents, marks contents that drag a draggable panel.
using UnityEngine;

public class UIDragPanelContents : MonoBehaviour
{
    public UIDraggablePanel draggablePanel;

    // The kit hands the press and the drags of a touch on the contents to the panel.
    void OnPress(bool pressed)
    {
        if (enabled && draggablePanel != null)
        {
            draggablePanel.Press(pressed);
        }
    }

    void OnDrag(Vector2 delta)
    {
        if (enabled && draggablePanel != null)
        {
            draggablePanel.Drag();
        }
    }
}

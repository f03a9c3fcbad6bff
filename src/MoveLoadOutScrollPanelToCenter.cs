/*
 * When a press is released while this component is enabled, tells the loadout grid to handle the
 * finger release on its draggable panel.
 */
using UnityEngine;

public class MoveLoadOutScrollPanelToCenter : CalletorBehaviour
{
	protected override void Awake ()
	{
		base.Awake ();
	}
	
	void Start () {
	
	}
	void Update () {
	}
	
	
	void OnPress (bool isPress)
    {
		if(enabled && !isPress) {
        	GUILoadOutGrid.Get.ReleaseFingerOnDraggablePanel();	
		}
			
    }
	
	
}

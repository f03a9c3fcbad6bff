using UnityEngine;

public class MoveContainerItemViewToCenter : CalletorBehaviour
{
    protected override void  Awake()
	{
        base.Awake();
	}
	
	void Start()
	{		
	}
	
	void Update()
	{		
	}
	
	/// <summary>
	/// NGUI sends OnPress(false) on release, which is when the carousel snaps.
	/// </summary>
	void OnPress(bool isPress) 
	{		
		// the finger has released from touch
		if(enabled && !isPress)		
		{			
			// call the script to see if the item can be automatically set to the center to mimic itunes
			ScrollPanelItemViewManager.Get.ReleaseFingerOnDraggablePanel();
		}		
	}
}

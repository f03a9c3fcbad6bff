using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Controls all the containers attacked to the parent container
/// This is more a function to tell us when we drag we want to be at a certain place		
/// </summary>
public class ScrollPanelItemViewManager : CalletorBehaviour
{	
	//
	// whether the panel is being pressed
	//
	public bool IsPanelPressed;
	
	//
	// the mouse x position in the previous frame
	//
	private float mPreviousMousePositionX;
	
	//
	// this is the previous mouse position of the drag
	//
	private float mPreviousDeltaPosition;
		
	// will need this to keep track when we select which one is highlighted
	// we wont actually highlight the picutre this number holds the index
	// we highlight the text and the image of the gun as they said we want
	 List<ScrollPanelItemViewContainer> mContainers = new List<ScrollPanelItemViewContainer>();
	 
	// holds a ref to the content of the drag panel and the panel itself
	// return if null if we shouldnt move the sideways
	GameObject mDragPanelContent;
	
	// the reference to the drag panel
	UIDraggablePanel mDragPanel;
	
	// flag holding which container were on so we can move to next one
	ScrollPanelItemViewContainer mCurrentContainer;
	
	// movement constraint so it doesnt move further that next/last frame
	float mFlickAmount = 10.0f;
	
	// sets the speed the panel moves back
	float mScrollPanelMovementSpeed = 8.0f;
	
	//
	// gets the instance
	//
	private static ScrollPanelItemViewManager mInstance = null;	
	/// <summary>
	/// Singleton for the weapon carousel. It snaps the panel so one container is centred.
	/// </summary>
	public static ScrollPanelItemViewManager Get
	{
		get { return mInstance; }
	}
	
	
	//
	// Overides awake
	//
	protected override void Awake()
	{		
		mInstance = this;
		base.Awake();
	}
	
	void Start()
	{
	}
	
	void Update()
	{
		// delta (positon difference between previous frame and current frame)
		mPreviousDeltaPosition = Input.mousePosition.x - mPreviousMousePositionX;
		
		// Tracks how far the pointer moved over the last frame, which
		// ReleaseFingerOnDraggablePanel uses to detect a flick.
		mPreviousMousePositionX = Input.mousePosition.x;
	}

    public void Initialise()
	{
        mContainers.Clear();

		// get the containers
		mDragPanelContent = base.gameObject.GetComponentInChildren<UIDragPanelContents>().gameObject;
		mDragPanel = base.gameObject.GetComponentInChildren<UIDraggablePanel>();

		// The panel is reset to 0 so container 0 starts at the centre.
		mDragPanel.transform.localPosition = Vector3.zero;
		
		// possible refactor later to like IList (component, GameObject)
		ScrollPanelItemViewContainer[] parentCont = base.gameObject.GetComponentsInChildren<ScrollPanelItemViewContainer>();
		
		// loop through all the containers
		foreach ( ScrollPanelItemViewContainer cont in parentCont )
		{
			// sets the current finger position
			if(cont.ContainerId == 0)
			{
				// If there is no container 0, mCurrentContainer keeps its old value, which may be
				// null.
				mCurrentContainer = cont;	
			}
			
			mContainers.Add( cont );
		}
		
		// because we are at 0 on the drag panel
		ReleaseFingerOnDraggablePanel();
	}
	
	/// <summary>
	/// A flick is more than 10 pixels of movement in the last frame. A left flick goes to the next
	/// item and a right flick to the previous one.
	/// </summary>
	public void ReleaseFingerOnDraggablePanel()
	{
		// did we flick left
		if(mPreviousDeltaPosition < -1 * mFlickAmount)
		{
			// move to the next one after this one
			MoveNextTierToCenter();			
		}
		else if(mPreviousDeltaPosition > mFlickAmount) // did we flick right
		{
			// move to the previsou one after this one
			MovePreviousTierToCenter();
		}
		else // didn't flick just a drag
		{
			// move the one closest in the center
			MoveClosestTierToCenter();
		}	
	}
	
	void MoveNextTierToCenter()
	{		
		// This needs ids 0..Count-1. At the last item it snaps to the closest one instead.
		if(mCurrentContainer.ContainerId < mContainers.Count - 1)
		{
			// reference to the object we will move
			Transform moveObject = null;
				
			// loop through the dictioanry
			foreach(ScrollPanelItemViewContainer cont in mContainers)
			{
				// always disable the current dot, we are moving to the next so only one container should be on
				cont.DisableDot();
				
				// if its the time that is 1 higher than the container we are on, we want to move it to the center
				if(cont.ContainerId == mCurrentContainer.ContainerId + 1)
				{
					// get the transform of the object
					moveObject = cont.gameObject.transform;
				}				
			}
			
			// pass in the transfom we want to move to the center
			MoveContainerToCenter(moveObject);					
		}
		else
		{
			// hit the extremes, so move the closest one (itunes like)
			MoveClosestTierToCenter();
		}
	}
	
	void MovePreviousTierToCenter()
	{
		if(mCurrentContainer.ContainerId > 0)
		{
			// reference to the object we will move
			Transform moveObject = null;
				
			// loop through the dictioanry
			foreach(ScrollPanelItemViewContainer cont in mContainers)
			{
				// always disable the current dot, we are moving to the next so only one container should be on
				cont.DisableDot();
				
				// if its the time that is 1 lower than the container we are on (previous), we want to move it to the center
				if(cont.ContainerId == mCurrentContainer.ContainerId -1)
				{
					// get the transform of the object
					moveObject = cont.gameObject.transform;
				}				
			}
			
			// pass in the transfom we want to move to the center
			MoveContainerToCenter(moveObject);					
		}
		else
		{
			MoveClosestTierToCenter( );
		}		
	}
		
	// move the closest tier to the center
	void MoveClosestTierToCenter()
	{
		// big starting point on the first one or two
		float shortestDistance = 1000f;
		// This compares signed x distances from the content's x. The 1000 start value means
		// containers 1000 or more away are never chosen.
		float position;
		Transform moveObject = null;

		// loop through all the containers, not ideal but ok for the weaponry sections
		foreach(ScrollPanelItemViewContainer cont in mContainers)
		{
			// we always disable the dots as we only have 1 visable at any one time
			cont.DisableDot();
			
			// value in the axies
			position = System.Math.Abs(cont.gameObject.transform.position.x - mDragPanelContent.transform.position.x);
						
			// check to see if the new value found is smaller
			// this establishes which tier item is closest to the center
			if(position < shortestDistance)
			{
				// set the new smallest value, the next time it needs to be smaller
				shortestDistance = position;
				
				// get hold of the information to send to the next method
				moveObject = cont.gameObject.transform;
			}
		}
		
		// pass in the ref to the object we want to move
		MoveContainerToCenter( moveObject );	
	}
	
    /// <summary>
    /// SpringPanel moves the panel by minus the container's local offset, so the container ends up
    /// at the panel's origin.
    /// </summary>
    void MoveContainerToCenter( Transform containerPos )
	{			
		// nothing to centre on (no containers in the panel)
		if(containerPos == null)
		{
			return;
		}
		
		// change the current container
		mCurrentContainer = containerPos.gameObject.GetComponent<ScrollPanelItemViewContainer>();
		
		// change the next dot to the current selected
		mCurrentContainer.ChangePage();		
		
		// lock the containers onto the center of the frame		
		Vector3 toCenter = mDragPanel.transform.worldToLocalMatrix.MultiplyPoint3x4 (containerPos.transform.position);
		
		// move the container to the center with a stretchy effect		
		SpringPanel.Begin(mDragPanel.gameObject, -toCenter, mScrollPanelMovementSpeed);
	}
}

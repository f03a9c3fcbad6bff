/*
 * Runs a horizontal, paged arena picker. Initialise gathers the child containers and picks id 0 as
 * current. Update tracks how far the pointer moved on the last frame. When a press on this object
 * ends, that movement decides whether to page forward, page back or snap to the nearest card. Each
 * move springs the draggable panel so the chosen container sits at its origin, then passes the
 * container's id to SelectArena.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
 
public class ScrollPanelSelectionArenaManager : CalletorBehaviour
{
	static ScrollPanelSelectionArenaManager mInstance = null;

	public bool       IsPanelPressed;
	
	private float mFlickAmount = 1.0f;
	private float mScrollPanelMovementSpeed = 25.0f;
	private float mPreviousMousePositionX;
	private float mPreviousDeltaPosition;
	private GameObject mDragPanelContent;
	private UIDraggablePanel mDragPanel;
	private ScrollPanelSelectionArenaContainer mCurrentContainer;
	private List<ScrollPanelSelectionArenaContainer> mContainers = new List<ScrollPanelSelectionArenaContainer>();
	
	#region Properties
	public static ScrollPanelSelectionArenaManager Get
	{
		get { return mInstance; }
	}
	#endregion

	protected override void Awake()
	{
		// Each new instance overwrites the static, so Get returns the one awakened last.
		mInstance = this;
		base.Awake();    
	}

	// Use this for initialization
	void Start()
	{
		mDragPanelContent = base.gameObject.GetComponentInChildren<UIDragPanelContents>().gameObject;
		mDragPanel = base.gameObject.GetComponentInChildren<UIDraggablePanel>();
		
	}
	
	// Update is called once per frame
	void Update()
	{
		mPreviousDeltaPosition = Input.mousePosition.x - mPreviousMousePositionX;
		mPreviousMousePositionX = Input.mousePosition.x;
	}
	
	public void Initialise()
	{
		mContainers.Clear();
		ScrollPanelSelectionArenaContainer[] containerList = base.gameObject.GetComponentsInChildren<ScrollPanelSelectionArenaContainer>();
		foreach (ScrollPanelSelectionArenaContainer container in containerList)
		{
			// Paging compares ids against Count - 1, so ids are expected to run from 0 with no
			// gaps.
			if (container.ContainerId == 0)
			{
				mCurrentContainer = container;
			}
			
			mContainers.Add(container);
		}
	}
	
	public void ReleaseFingerOnDraggablePanel()
	{
		// Pointer movement over the last frame beyond mFlickAmount counts as a flick: a delta of
		// -3 pixels pages forward, +3 pages back, and 0.5 snaps to the closest card.
		if (mPreviousDeltaPosition < -1.0f * mFlickAmount)
		{
			MoveNextTierToCenter();
		}
		else if (mPreviousDeltaPosition > mFlickAmount)
		{
			MovePreviousTierToCenter();
		}
		else
		{
			MoveClosestTierToCenter();
		}
		
		
		UpdateScrollPanelText();
	}
	
	private void OnPress(bool isPress)
	{
		// Snapping starts only on the release of a press, and only while this component is
		// enabled.
		if((this.enabled == true) && isPress == false) 
		{
			ReleaseFingerOnDraggablePanel();
		}
	}

	void UpdateScrollPanelText() 
	{
		SelectArena selectArenaScreen = base.GetComponent<SelectArena>();
		selectArenaScreen.UpdateArenaIcon(mCurrentContainer.ContainerId);
	}
	
	private void MoveNextTierToCenter()
	{
		// On the last id there is no next tier, so this falls back to snapping to the closest
		// card.
		if (mCurrentContainer.ContainerId < mContainers.Count - 1)
		{
			Transform containerPos = null;
			foreach (ScrollPanelSelectionArenaContainer container in mContainers)
			{
				container.DisableDot();
				if (container.ContainerId == mCurrentContainer.ContainerId + 1)
				{
					containerPos = container.gameObject.transform;
				}
			}
			
			MoveContainerToCenter(containerPos);
		}
		else
		{
			MoveClosestTierToCenter();
		}
	}
	
	private void MovePreviousTierToCenter()
	{
		if (mCurrentContainer.ContainerId > 0)
		{
			Transform containerPos = null;
			foreach (ScrollPanelSelectionArenaContainer container in mContainers)
			{
				container.DisableDot();
				if (container.ContainerId == mCurrentContainer.ContainerId - 1)
				{
					containerPos = container.gameObject.transform;
				}
			}
			
			MoveContainerToCenter(containerPos);
		}
		else
		{
			MoveClosestTierToCenter();
		}
	}
	
	private void MoveClosestTierToCenter()
	{
		// Cards further than 10 units are never picked; if none is within range the current card
		// is kept.
		float minDistFromCenter = 10.0f;
		Transform containerPos = null;
		float distFromCenter;
		foreach (ScrollPanelSelectionArenaContainer container in mContainers)
		{
			container.DisableDot();
			// Compares signed x values, so cards either side of zero measure their true distance.
			distFromCenter = Math.Abs(container.gameObject.transform.position.x - mDragPanelContent.transform.position.x);
			if (distFromCenter < minDistFromCenter)
			{
				minDistFromCenter = distFromCenter;
				containerPos = container.gameObject.transform;
			}
		}
		
		if (containerPos == null)
		{
			containerPos = mCurrentContainer.gameObject.transform;
		}
		
		MoveContainerToCenter(containerPos);	
	}
	
	public void SetContainerToCenter(Transform containerPos)
	{
		foreach (ScrollPanelSelectionArenaContainer container in mContainers)
		{
			container.DisableDot();
		}
		
		mCurrentContainer = containerPos.gameObject.GetComponent<ScrollPanelSelectionArenaContainer>();
		mCurrentContainer.ChangePage();
		
		// Converts the container's world position into panel-local space; setting the panel's
		// local position to the negated value puts the container at the panel's origin.
		Vector3 offset = mDragPanel.transform.worldToLocalMatrix.MultiplyPoint3x4(containerPos.transform.position);
		mDragPanel.gameObject.transform.localPosition = -offset;
		
		Vector4 currClipRange = mDragPanel.gameObject.GetComponent<UIPanel>().clipRange;
		// Moves the clip-range centre x to the same offset so the visible window follows the
		// instant jump.
		mDragPanel.gameObject.GetComponent<UIPanel>().clipRange = new Vector4(offset.x, currClipRange.y, currClipRange.z, currClipRange.w);
	}
	
	private void MoveContainerToCenter(Transform containerPos)
	{
		// Plays this object's AudioSource on every page move.
		audio.Play();
		
		mCurrentContainer = containerPos.gameObject.GetComponent<ScrollPanelSelectionArenaContainer>();
		mCurrentContainer.ChangePage();
		
		Vector3 offset = mDragPanel.transform.worldToLocalMatrix.MultiplyPoint3x4(containerPos.transform.position);
		// SpringPanel animates to the target at mScrollPanelMovementSpeed, whereas
		// SetContainerToCenter sets the position at once.
		SpringPanel.Begin(mDragPanel.gameObject, -offset, mScrollPanelMovementSpeed);
	}
}

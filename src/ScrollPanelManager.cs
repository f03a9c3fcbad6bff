using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Snaps a horizontally scrolling panel so that one challenge group is centred after each swipe,
/// and reports per-group completion counts to achievements.
/// </summary>
public class ScrollPanelManager  : CalletorBehaviour
{
    //==========================================================================================
    // Variables
    //==========================================================================================
    public bool IsPanelPressed;

    private float mPreviousMousePositionX;
    private float mPreviousDeltaPosition;
    private GameObject mDragPanelContent;
    private UIDraggablePanel mDragPanel;

    private ScrollPanelContainer mCurrentContainer;
    /// <summary>
    /// Pixels per frame a release must exceed to count as a flick; raising it makes flicks harder
    /// to trigger.
    /// </summary>
    private float mFlickAmount = 20.0f;

    private float mScrollPanelMovementSpeed = 8;

    private static ScrollPanelManager mInstance = null;

    private List<ScrollPanelContainer> mContainers = new List<ScrollPanelContainer>();

    //==========================================================================================
    // Properties
    //==========================================================================================
    public static ScrollPanelManager Get 
    {
        get { return mInstance; }
    }


    //==========================================================================================
    // Unity Functions
    //==========================================================================================
    protected override void Awake()
    {
        mInstance = this;
        base.Awake();
    }

    private void Start()
    {
        mDragPanelContent = GameObject.Find("DragPanelContents");
        mDragPanel = gameObject.GetComponentInChildren<UIDraggablePanel>();

        // ContainerId is used both as a list index and as a neighbour key, so the children are
        // assumed to come back in id order starting from 0.
        ScrollPanelContainer[] panels = gameObject.GetComponentsInChildren<ScrollPanelContainer>();

        foreach (ScrollPanelContainer panel in panels)
        {
            mContainers.Add(panel);
        }
    }

    /// <summary>
    /// A false ratingsOk is passed to every item after the first one with no score, across all
    /// groups in order, so later items are told that an earlier one is unfinished.
    /// </summary>
    private void SetStarRatings()
    {
        bool ratingsOk = true;

        foreach (ScrollPanelContainer container in mContainers)
        {
            int numChallengesComplete = 0;
            foreach (ScrollPanelItem item in container.Items)
            {
                int scoreToReport = item.UpdateStars(ratingsOk);
                if (scoreToReport > 0)
                {
                    numChallengesComplete++;
                }
                else if (ratingsOk)
                {
                    ratingsOk = false;
                }
            }

            // Only groups with at least one scored item are reported; ids 0, 1 and 2 map to basic,
            // combat and stealth, and any other id is ignored.
            if (numChallengesComplete > 0)
            {
                switch (container.ContainerId)
                {
                    case 0:
                        AchievementsManager.Get.ReportBasicChallengesCompleted(numChallengesComplete, 
                                                                               container.Items.Count);
                        break;
                    case 1:
                        AchievementsManager.Get.ReportCombatChallengesCompleted(numChallengesComplete, 
                                                                                container.Items.Count);
                        break;
                    case 2:
                        AchievementsManager.Get.ReportStealthChallengesCompleted(numChallengesComplete, 
                                                                                 container.Items.Count);
                        break;
                    default:
                        break;
                }
            }
        }
    }

    private void Update()
    {
        // Horizontal mouse movement over the last frame, in pixels; ReleaseFingerOnDraggablePanel
        // reads it to tell a flick from a slow drag.
        mPreviousDeltaPosition = Input.mousePosition.x - mPreviousMousePositionX;
        mPreviousMousePositionX = Input.mousePosition.x;
    }
    
    //==========================================================================================
    // Methods
    //==========================================================================================    
    public void Initialise()
    {
        // The panel is centred before ratings are set, so the current container is chosen from the
        // saved group and not from star results.
        MoveContainerToCenterOnStart();
        SetStarRatings();
    }
    
    /// <summary>
    /// Returns null when no container has this name or no item in it has this id.
    /// </summary>
    public ScrollPanelItem GetScrollPanelItem(string panelID, int itemID)
    {
        foreach (ScrollPanelContainer container in mContainers)
        {
            if (container.Name == panelID)
            {
                foreach (ScrollPanelItem item in container.Items)
                {
                    if (item.ItemId == itemID)
                    {
                        return item;
                    }
                }
            }
        }

        return null;
    }

    public void ReleaseFingerOnDraggablePanel()
    {
        // Normally when the user swipes and releases their finger, the panel contents keep scrolling, slowing to a stop.
        // However, we only want to swipe between a maximum of two containers per swipe.
        // To do that, we watch the user swipe towards a container, and stop the panel scrolling when we think they've lifted their finger.

        // The way we do this is this: since this method is called before the OnPress methods are called in the containers, we have to 
        // figure out how to ignore the momentum of the last swipe before it is used to 'throw' the panel.
        //
        // We do this by comparing the actual position of the mouse before therelease of a swipe to the position one render frame before. 
        // If the value we get is below or above mFlickAmount then we move the next container to the centre (depending on the direction
        // of the flick)... otherwise we move to the closest one.

        // The best approach is to adjust the mFlickAmount until it feels right. The lower, the less responsive, and the higher the more responsive.

        if (mPreviousDeltaPosition < -1.0f * mFlickAmount)
        {
            MoveNextTierToCenter();   
            return;
        } 

        if (mPreviousDeltaPosition > mFlickAmount)
        {
            MovePreviousTierToCenter();  
            return;
        }

        MoveClosestTierToCenter();
    }

    private void MoveNextTierToCenter()
    {
        // At the last group a forward flick falls back to the nearest group, so the panel never
        // scrolls past the end.
        if (mCurrentContainer.ContainerId < (mContainers.Count - 1))
        {
            Transform containerPos = null;
            foreach (ScrollPanelContainer container in mContainers)
            {
                container.UnSelectedPage();
                if (container.ContainerId == (mCurrentContainer.ContainerId + 1))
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
        // At group 0 a backward flick falls back to the nearest group.
        if (mCurrentContainer.ContainerId > 0)
        {
            Transform containerPos = null;
            foreach (ScrollPanelContainer container in mContainers)
            {
                container.UnSelectedPage();
                if (container.ContainerId == (mCurrentContainer.ContainerId - 1))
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
        // Starting limit of 1000 units: if every container is farther than this, containerPos
        // stays null and MoveContainerToCenter fails on it.
        float shortestDistance = 1000;   
        float distance;
        Transform containerPos = null;

        foreach (ScrollPanelContainer container in mContainers)
        {
            container.UnSelectedPage();
            // Compares absolute x values, so containers mirrored about zero measure as the same
            // distance; for example x = -3 and x = 3 against a content x of 3 both give 0.
            distance = System.Math.Abs(System.Math.Abs(container.gameObject.transform.position.x) - 
                                       System.Math.Abs(mDragPanelContent.transform.position.x));

            if (distance < shortestDistance)
            {
                shortestDistance = distance;
                containerPos = container.gameObject.transform;
            }
        }

        MoveContainerToCenter(containerPos);
    }

    private void MoveContainerToCenterOnStart()
    {
        // Find the previous container which the last run challenge took place in, or we default to basic if the player is starting from scratch.
        mCurrentContainer = mContainers[HakitsuManager.Get.PreviousChallengeContainer];
        mCurrentContainer.ChangePage();

        // Move the draggable panel container item to the relevant container.
        Vector3 worldPosition = mDragPanel.transform.worldToLocalMatrix.MultiplyPoint3x4(mCurrentContainer.transform.position);
        // Jumps straight to the position with no spring animation; the clip range is then moved by
        // the same amount so the clipped view stays on the container.
        mDragPanel.gameObject.transform.localPosition = -worldPosition;

        // Move the original clipped poosition of the container div to reflect the new local transform of the container,
        // so the renderer renders the correct container.
        UIPanel panel = mDragPanel.gameObject.GetComponent<UIPanel>();
        panel.clipRange = new Vector4(worldPosition.x, panel.clipRange.y, panel.clipRange.z, panel.clipRange.w);
    }

    private void MoveContainerToCenter(Transform containerPos)
    {
        mCurrentContainer = containerPos.gameObject.GetComponent<ScrollPanelContainer>();
        mCurrentContainer.ChangePage();

        // Spring the draggable panel container item to the relevant container.
        Vector3 worldPosition = mDragPanel.transform.worldToLocalMatrix.MultiplyPoint3x4(containerPos.transform.position);
        // Stores the chosen group so the next menu load starts on it.
        SpringPanel.Begin(mDragPanel.gameObject, -worldPosition, mScrollPanelMovementSpeed);               HakitsuManager.Get.PreviousChallengeContainer = mCurrentContainer.ContainerId;
   }
}

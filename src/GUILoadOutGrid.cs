using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The load-out grid: pages of cells (LoadOutGridSet children, in ContainerId order) on a draggable
/// panel that snaps one page to the centre after each swipe.
/// </summary>
public class GUILoadOutGrid : CalletorBehaviour
{
    /// <summary>
    /// Pixels the pointer must move in the last frame before release for a swipe to count as a
    /// flick to the next or previous page.
    /// </summary>
    private const float cFlickAmount = 10.0f;
    private const float cScrollPanelMovementSpeed = 8.0f;

    private static GUILoadOutGrid mInstance;

    private List<LoadOutGridSet> mSets;
    /// <summary>
    /// The pages that hold items; the first page is always shown, even empty.
    /// </summary>
    private List<LoadOutGridSet> mUsedSets = new List<LoadOutGridSet>();
    private LoadOutGridSet mCurrentSet;
    private UIButton[] mButtons;
    private UIDraggablePanel mDragPanel;

    private float mPreviousMousePositionX;
    private float mPreviousDeltaPosition;

    public static GUILoadOutGrid Get
    {
        get { return mInstance; }
    }

    protected override void Awake()
    {
        base.Awake();
        mInstance = this;

        mSets = new List<LoadOutGridSet>(GetComponentsInChildren<LoadOutGridSet>(true));
        mSets.Sort((a, b) => a.ContainerId.CompareTo(b.ContainerId));
        mButtons = GetComponentsInChildren<UIButton>(true);
        mDragPanel = GetComponentInChildren<UIDraggablePanel>();
    }

    void Update()
    {
        mPreviousDeltaPosition = Input.mousePosition.x - mPreviousMousePositionX;
        mPreviousMousePositionX = Input.mousePosition.x;
    }

    /// <summary>
    /// Fills the cells page by page with the items, empties the rest and hides the pages left
    /// empty. Then the cell whose prefab name or item id is selectedId is clicked, or else the
    /// first cell, and its page is centred.
    /// </summary>
    public void PopulateGrid(List<CSLoadOutItem> items, string selectedId)
    {
        mUsedSets.Clear();
        int index = 0;
        foreach (LoadOutGridSet set in mSets)
        {
            bool used = (mUsedSets.Count == 0 || index < items.Count);
            // Activating first lets a page that starts inactive find its cells in its Awake.
            set.gameObject.SetActive(used);
            if (!used)
            {
                continue;
            }
            mUsedSets.Add(set);
            set.UpdateRadioButtonsRoots(transform);
            foreach (GUILoadOutGridItem cell in set.GridItems)
            {
                cell.SetItem(index < items.Count ? items[index] : null);
                index++;
            }
        }

        LoadOutGridSet selectedSet = null;
        foreach (LoadOutGridSet set in mUsedSets)
        {
            if (set.FindAndSelect(selectedId))
            {
                selectedSet = set;
                break;
            }
        }
        if (selectedSet == null)
        {
            selectedSet = mUsedSets[0];
            selectedSet.SelectFirstItemOnSet();
        }
        MoveSetToCenter(selectedSet);
    }

    public void SetEnabledButtons(bool val)
    {
        foreach (UIButton button in mButtons)
        {
            button.isEnabled = val;
        }
    }

    /// <summary>
    /// A flick left goes to the next page, a flick right to the previous one, and a slow drag
    /// settles on the page nearest the centre.
    /// </summary>
    public void ReleaseFingerOnDraggablePanel()
    {
        int current = mUsedSets.IndexOf(mCurrentSet);
        if (mPreviousDeltaPosition < -cFlickAmount && current >= 0 && current < mUsedSets.Count - 1)
        {
            MoveSetToCenter(mUsedSets[current + 1]);
        }
        else if (mPreviousDeltaPosition > cFlickAmount && current > 0)
        {
            MoveSetToCenter(mUsedSets[current - 1]);
        }
        else
        {
            MoveSetToCenter(FindClosestSet());
        }
    }

    private LoadOutGridSet FindClosestSet()
    {
        LoadOutGridSet closest = null;
        float shortestDistance = float.MaxValue;
        foreach (LoadOutGridSet set in mUsedSets)
        {
            // The page sits at the centre when the panel's x equals minus the page's x in the
            // panel.
            float distance = Mathf.Abs(mDragPanel.transform.localPosition.x + PositionInPanel(set).x);
            if (distance < shortestDistance)
            {
                shortestDistance = distance;
                closest = set;
            }
        }
        return closest;
    }

    private Vector3 PositionInPanel(LoadOutGridSet set)
    {
        return mDragPanel.transform.worldToLocalMatrix.MultiplyPoint3x4(set.transform.position);
    }

    private void MoveSetToCenter(LoadOutGridSet set)
    {
        mCurrentSet = set;
        SpringPanel.Begin(mDragPanel.gameObject, -PositionInPanel(set), cScrollPanelMovementSpeed);
    }
}

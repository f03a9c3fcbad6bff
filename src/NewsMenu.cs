/*
 * A news menu that rebuilds its list on demand. RefreshNews destroys the previous rows,
 * instantiates one GridNewsItem per news entry under the UITable, and computes how far the
 * draggable panel may scroll. OnReleaseOfDraggablePanel clamps the panel's local y between its
 * Start position and that maximum. Initialise hides the help button and question mark, and
 * OnDisable shows them again.
 */
using UnityEngine;
using System.Collections.Generic;
using UGameTools;

public class NewsMenu : Menu
{
    public GameObject GridNewsItem;
    public GameObject UiTableGameObject;
    public UIDraggablePanel DragPanel;
    private readonly string mHelpButtonName = "HelpButton";
    private GameObject mHelpButton;
    private const string mQuestionMarkName = "QuestionMarkAnchorTopRight";
    private GameObject mQuestionMark;

    private static NewsMenu mGet;
    public static NewsMenu Get
    {
        get
        {
            return mGet;
        }
    }

    private UITable uiTableObject;

    private List<GameObject> mNewsItems;

    private float mDraggalePanelMinY;
    private float mDraggalePanelMaxY;

    protected override void Awake()
    {
        base.Awake();
        mGet = this;

        mQuestionMark = GameObject.Find(mQuestionMarkName);
        mHelpButton = GameObject.Find(mHelpButtonName);
    }

    // Use this for initialization
    public void Start()
    {
        uiTableObject = UiTableGameObject.GetComponent<UITable>();
        mNewsItems = new List<GameObject>();
        // Uses localPosition here, the same space OnReleaseOfDraggablePanel compares against.
        mDraggalePanelMinY = DragPanel.transform.localPosition.y;
    }

    private void OnEnable()
    {

    }

    private void OnDisable()
    {
        // If the help button was not found in Awake, nothing is restored.
        if (mHelpButton == null)
        {
            return;
        }
        mQuestionMark.SetActive(true);
        mHelpButton.SetActive(true);
    }

    public override void Initialise()
    {
        mQuestionMark.SetActive(false);
        mHelpButton.SetActive(false);
    }

    public void RefreshNews()
    {
        foreach (var element in mNewsItems)
        {
            // Removed at once rather than at the end of the frame, so they no longer count as
            // table children.
            DestroyImmediate(element);
        }

        mNewsItems.Clear();

        foreach (HakitsuNewsItem item in HakitsuNewsHandler.Get.NewsCollection.NewsList)
        {
            GameObject temp = Instantiate(GridNewsItem) as GameObject;
            UINewsItem uINewsItem = temp.GetComponent<UINewsItem>();

            mNewsItems.Add(temp);
            // Instances without a UINewsItem are still tracked and destroyed on the next refresh,
            // but they are not parented to the table.
            if (uINewsItem != null)
            {
                temp.GetComponent<UIDragPanelContents>().draggablePanel = DragPanel;
                uINewsItem.Init(item);
                uINewsItem.NewsMenuParent = this;
                temp.transform.parent = UiTableGameObject.transform;
                temp.transform.localScale = Vector3.one;
            }
        }

        float totalYDelta = 0;
        // Sums every row except the last, each as its collider height plus 40. Three rows of
        // height 100 give 280. Zero or one row gives 0.
        for (int i = 0; i < mNewsItems.Count - 1; i++)
        {
            BoxCollider collider = mNewsItems[i].GetComponent<BoxCollider>();
            totalYDelta += collider.size.y + 40f;
        }

        mDraggalePanelMaxY = totalYDelta;

        // Asks the table to lay out the new rows.
        uiTableObject.repositionNow = true;
    }

    public void OnReleaseOfDraggablePanel()
    {
        // The minimum is checked first, so if the maximum is below the minimum, a low panel goes
        // to the minimum.
        if (mDraggalePanelMinY > DragPanel.transform.localPosition.y)
        {
            Vector3 temp = DragPanel.transform.localPosition;

            temp.y = mDraggalePanelMinY;
            DragPanel.transform.localPosition = temp;
        }
        else if (mDraggalePanelMaxY < DragPanel.transform.localPosition.y)
        {
            Vector3 temp = DragPanel.transform.localPosition;

            temp.y = mDraggalePanelMaxY;
            DragPanel.transform.localPosition = temp;
        }
    }
}

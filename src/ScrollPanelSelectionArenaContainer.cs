/*
 * Controls one arena page's indicator dot. On the first Update it finds the dot sprite whose name
 * ends with ContainerId. ChangePage and DisableDot then switch it between selected and unselected.
 * On disable, container 0's dot shows selected and all others unselected. Every sprite change is
 * skipped while no dot has been found.
 */
using UnityEngine;

public class ScrollPanelSelectionArenaContainer : CalletorBehaviour 
{
    private GameObject mDotGameObject;
    private UISprite mDotSprite;

    private const string mDotSelected = "selectedPage";

    private const string mDotUnSelected = "unselectedPage";

    [IgnoreValidation]
    public int ContainerId;

    [IgnoreValidation]
    public PurchaseItem PurchaseItem;

    private bool mIsFirstFrame = true;
    
    void OnEnable()
    {

    }

    void OnDisable()
    {
        if (ContainerId == 0)
        {
            ChangeSprite(mDotSelected);
        }
        else
        {
            ChangeSprite(mDotUnSelected);
        }
    }

    void Update()
    {
        // The lookup waits for the first Update, so calls made before then change nothing.
        if (mIsFirstFrame)
        {
            mIsFirstFrame = false;
            Initialise();
        }
    }

    public void DisableDot()
    {
        ChangeSprite(mDotUnSelected);
    }

    public void ChangePage()
    {
        SelectedPage();
    }

    private void Initialise()
    {
        InitialiseDots();
    }

    private void InitialiseDots()
    {
        // If no object has this name, mDotSprite stays null and later changes are ignored.
        mDotGameObject = GameObject.Find("DotSelectionArenaGameObject" + ContainerId);
        if (mDotGameObject != null)
        {
            mDotSprite = mDotGameObject.GetComponent<UISprite>();
        }

    }

    private void SelectedPage()
    {
        ChangeSprite(mDotSelected);
    }

    private void ChangeSprite(string spriteName)
    {
        if (mDotSprite != null)
        {
            mDotSprite.spriteName = spriteName;
        }
    }
}

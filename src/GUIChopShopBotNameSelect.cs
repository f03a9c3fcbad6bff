/*
 * Drives the two name labels and arrow buttons used to pick a bot's first name and surname. The
 * arrows browse a history kept in two stacks: right moves forward, left moves back, and when the
 * stack in that direction is empty a new random pair is drawn from the loaded name data. Each
 * arrow result goes to GUIChopShopBotSlotHandler.Get.UpdateNamePair, which files the name under
 * the selected slot, and SetName lets that handler put a stored name back into the labels. Name
 * data arrives through the data-loading-complete event, and the handler unsubscribes itself the
 * first time it runs.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

public class GUIChopShopBotNameSelect : CalletorBehaviour
{
    public UILabel LblFirstName;
    public UILabel LblSurname;

    public UIButton BtnRight;
    public UIButton BtnLeft;

    private string mCurrentBotName;
    private BotNameData mBotNameData = null;

    /// <summary>
    /// Names left behind by the right arrow, and by SetName when the replaced name came from an
    /// arrow; the left arrow pops from here.
    /// </summary>
    private Stack<BotNamePair> mBackStack;
    /// <summary>
    /// Names left behind by the left arrow; the right arrow replays these before it draws new
    /// random pairs.
    /// </summary>
    private Stack<BotNamePair> mFrontStack;
    /// <summary>
    /// True while the labels show a name produced by an arrow press; SetName uses it to decide
    /// whether the current name goes into the back history.
    /// </summary>
    private bool mIsCurrentNameGenerated;

    /// <summary>
    /// Either of these may be null if its label has no UIWidgetDisable, so HandleWidgetDisable
    /// checks before using them.
    /// </summary>
    private UIWidgetDisable mfirstNameDisable;
    private UIWidgetDisable mLastNameDisable;

    protected override void Awake()
    {
        base.Awake();

        GUIChopShopEventManager.Get.ChopShopDataLoadingComplete += HandleChopShopDataLoadingComplete;
        GUIChopShopEventManager.Get.WidgetDisable += HandleWidgetDisable;

        mfirstNameDisable = LblFirstName.GetComponent<UIWidgetDisable>();
        mLastNameDisable = LblSurname.GetComponent<UIWidgetDisable>();
    }

    /// <summary>
    /// One DisableStatus flag sets both the arrows' enabled state and the labels' disable sprites,
    /// so true enables the buttons.
    /// </summary>
    private void HandleWidgetDisable (object sender, WidgetDisableEventArgs e)
    {
        BtnRight.isEnabled = e.DisableStatus;
        BtnLeft.isEnabled = e.DisableStatus;

        if (mfirstNameDisable != null)
        {
            mfirstNameDisable.SetDisableSprite(e.DisableStatus);
        }

        if (mLastNameDisable != null)
        {
            mLastNameDisable.SetDisableSprite(e.DisableStatus);
        }
    }

    /// <summary>
    /// Clears the labels so no name shows until one is set, takes the shared name data, and
    /// unsubscribes so later completions of this event are ignored here.
    /// </summary>
    private void HandleChopShopDataLoadingComplete(object sender, System.EventArgs e)
    {
        LblFirstName.text = string.Empty;
        LblSurname.text = string.Empty;
        mBotNameData = UIChopShopDataManager.Get.BotNameData;
        GUIChopShopEventManager.Get.ChopShopDataLoadingComplete -= HandleChopShopDataLoadingComplete;
    }

    /// <summary>
    /// Only WidgetDisable is removed here; the loading-complete handler removes its own
    /// subscription when it runs.
    /// </summary>
    private void OnDestroy()
    {
        GUIChopShopEventManager.Get.WidgetDisable -= HandleWidgetDisable;
    }

    /// <summary>
    /// Creates an empty name data object and the two history stacks, which the arrows and SetName
    /// need.
    /// </summary>
    private void Start()
    {
        mBotNameData = new BotNameData();
        mBackStack = new Stack<BotNamePair>();
        mFrontStack = new Stack<BotNamePair>();
    }
    
    public void SetName(BotNamePair namePair)
    {
        // The shown name is kept in the back history only when both labels hold text and that name
        // came from an arrow, so a name restored from a slot is not pushed.
        if (!LblFirstName.text.Equals(string.Empty) && !LblSurname.text.Equals(string.Empty) && mIsCurrentNameGenerated)
        {
            mBackStack.Push( new BotNamePair(LblFirstName.text, LblSurname.text) );
        }

        // A null pair leaves the labels unchanged, but the flag below is still cleared.
        UpdateLabels(namePair);

        mIsCurrentNameGenerated = false;
    }

    public void SetName(string fullName)
    {
        // Only a name with exactly one space is applied: "ACE VOLT" sets the labels to ACE and
        // VOLT, while "ACE" or "A B C" leaves both labels as they were. Unlike UpdateLabels, the
        // parts are not upper-cased.
        string[] FullName = fullName.Split(' ');

        if (!LblFirstName.text.Equals(string.Empty) && !LblSurname.text.Equals(string.Empty) && mIsCurrentNameGenerated)
        {
            mBackStack.Push(new BotNamePair(LblFirstName.text, LblSurname.text));
        }

        if (FullName.Length == 2)
        {
            LblFirstName.text = FullName[0];
            LblSurname.text = FullName[1];
        }

        mIsCurrentNameGenerated = false;
    }

    public void SetEnableNameButtons( bool state ) 
    {
        BtnRight.isEnabled = state;
        BtnLeft.isEnabled = state;
    }
    
    /// <summary>
    /// Writes both parts upper-cased; a null pair changes nothing.
    /// </summary>
    private void UpdateLabels( BotNamePair namePair ) 
    {
        if (namePair != null)
        {
            LblFirstName.text = namePair.FirstName.ToUpper();
            LblSurname.text = namePair.LastName.ToUpper();
        }
    }
    
    private BotNamePair GetNamePair() 
    {
        // Draws a first-name index, then redraws the surname index until it differs from it, even
        // though the two indices address different lists; with counts 5 and 8, a first pick of 3
        // forces a surname index other than 3.
        int index = Random.Range(0,mBotNameData.BotNameSet1.Count);
        int index2;
        
        do {
            index2 = Random.Range(0,mBotNameData.BotNameSet2.Count);
        }while( index == index2 );
        
        return ( new BotNamePair(mBotNameData.BotNameSet1[index],mBotNameData.BotNameSet2[index2]) );
    }
    
    public void PressedRightArrow() 
    {
        // The current labels go into back history before anything changes, so the left arrow can
        // return to them.
        mBackStack.Push( new BotNamePair(LblFirstName.text,LblSurname.text) );
        BotNamePair namePair = null;

        // Replays a name the left arrow stepped back past; a random pair is drawn only when that
        // history is empty.
        if (mFrontStack.Count == 0)
        {
            namePair = GetNamePair();
            UpdateLabels( namePair );
        }
        else
        {
            namePair = mFrontStack.Pop();
            UpdateLabels( namePair );
        }

        // The slot handler stores the pair for the slot checked in the side tabs.
        GUIChopShopBotSlotHandler.Get.UpdateNamePair(namePair);
        mIsCurrentNameGenerated = true;
    }
    
    public void PressedLeftArrow() 
    {
        // Mirror of PressedRightArrow: the current name goes onto the forward history, and the
        // back history is replayed before any random pair is drawn.
        mFrontStack.Push( new BotNamePair(LblFirstName.text,LblSurname.text) );
        BotNamePair namePair = null;

        if (mBackStack.Count != 0)
        {
            namePair = mBackStack.Pop();
            UpdateLabels( namePair );
        }
        else
        {
            namePair = GetNamePair();
            UpdateLabels( namePair );
        }

        GUIChopShopBotSlotHandler.Get.UpdateNamePair(namePair);
        mIsCurrentNameGenerated = true;
    }
}

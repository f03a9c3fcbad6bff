/*
 * A singleton that controls the top bar's left and right buttons, each toggled together with its
 * sprite. Setup subscribes once to the custom keyboard's opening and closing events, then picks
 * visibility from DojoManager's game state. While the keyboard is open both buttons are hidden,
 * and their earlier states are restored when it closes.
 */
using UnityEngine;

public class TopBar : CalletorBehaviour
{
	#region Attributes
	
	public GameObject leftButton;	
	public GameObject leftSprite;
	public GameObject rightButton;
	public GameObject rightSprite;
	
	// when we are switching back and forth,
	// and switch off the top bar for kb, we need to
	// restore what we had previously rather than assuming the top bar
	// is off and turning it on in our case
	private bool mLeftButtonVisible = false;
	private bool mRightButtonVisible = false;
	private bool mAttachedToEvents = false;
	
	private static TopBar mInstance;

	#endregion
	
	#region Properties
	
	public static TopBar Get
	{
		get { return mInstance; }
	}
	#endregion
	
	#region Unity Overrides
	protected override void Awake()
	{
		mInstance = this;
	}

	// Use this for initialization
	void Start ()
	{
		
	}
	
	private void HandleCustomKeyboardGetKeyBoardOpening(object sender, System.EventArgs e)
	{
		// Each Show call returns the state before hiding, and it is stored so that closing can
		// restore it.
		mLeftButtonVisible = ShowLeftButton(false);
		mRightButtonVisible = ShowRightButton(false);
	}
	
	private void HandleCustomKeyboardGetKeyBoardClosing(object sender, System.EventArgs e)
	{
		ShowLeftButton(mLeftButtonVisible);
		ShowRightButton(mRightButtonVisible);
	}

	// Update is called once per frame
	void Update ()
	{
	}

	#endregion
	
	#region Methods
	public bool ShowLeftButton(bool show)
	{
		// Returns the button's activeSelf from before the change; the sprite's state is not read.
		bool current = leftButton.activeSelf;
		leftButton.SetActive(show);
		leftSprite.SetActive(show);
		return current;
	}
	
	public bool ShowRightButton(bool show)
	{
		bool current = rightButton.activeSelf;
		rightButton.SetActive(show);
		rightSprite.SetActive(show);
		return current;
	}
	
	public void ShowButtons(bool show)
	{
		ShowLeftButton(show);
		ShowRightButton(show);
	}

  public void Setup()
  {
    // The flag stops repeated Setup calls from subscribing the handlers more than once.
    if (!mAttachedToEvents)
    {
      mAttachedToEvents = true;

      CustomKeyboard.Get.KeyBoardOpening += new CustomKeyboard.EventHandler(HandleCustomKeyboardGetKeyBoardOpening);
      CustomKeyboard.Get.KeyBoardClosing += new CustomKeyboard.EventHandler(HandleCustomKeyboardGetKeyBoardClosing);
    }

    // Buttons are hidden in challenge mode outside edit mode, in non-challenge matches that have
    // ended or lack both players, and in challenges from the bootcamp collection; otherwise both
    // are shown.
    if (DojoManager.Get.IsChallengeMode() && !DojoManager.Get.InEditMode())
    {
      ShowLeftButton(false);
      ShowRightButton(false);
      return;
    }

    if ((DojoManager.Get.IsChallengeMode() == false) && (DojoManager.Get.Won || DojoManager.Get.Lost || DojoManager.Get.OpponentResigned || DojoManager.Get.Resigned || DojoManager.Get.HasBothPlayers()==false))
    {
      ShowLeftButton(false);
      ShowRightButton(false);
      return;
    }

    if (DojoManager.Get.IsChallengeMode() && string.Compare(DojoManager.Get.GetChallengeConfig().Collection, "bootcamp") == 0)
    {
        ShowLeftButton(false);
        ShowRightButton(false);
	}
    else
    {
        ShowLeftButton(true);
        ShowRightButton(true);
    }
  }
	#endregion
}

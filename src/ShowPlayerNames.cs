/*
 * Puts the player's or the opponent's alias into this object's label once, at Start. The name is
 * truncated to MaxChars when that is positive, and the label is blank for None. In challenge mode
 * the label is not touched; instead the object named OnlyInMultiplayer is hidden. That object is
 * found by name in Awake, which only works while it is active.
 */
using UnityEngine;

public class ShowPlayerNames : CalletorBehaviour
{
    public enum PlayerLabelType
    {
        None,
        Player,
        Opponent
    }
    
    //==========================================================================================
    // Members
    //==========================================================================================
    public PlayerLabelType CurrentPlayerLabelType;
    public int MaxChars;
    
    private UILabel mPlayerNameLabel;
    private GameObject mMultiplayerTopBar;

    //==========================================================================================
    // Unity Methods
    //==========================================================================================
    private void Awake()
    {
        // Every ShowPlayerNames instance looks up the same object, so any one of them can hide it.
        mMultiplayerTopBar = GameObject.Find("OnlyInMultiplayer");
    }

    
    private void Start()
    {
        if (DojoManager.Get.IsChallengeMode())
        {
            // Returning here skips fetching the label, so InitialiseLabel never runs in challenge
            // mode.
            mMultiplayerTopBar.SetActive(false);
            return;
        }

        // Get player name and set the label.
        mPlayerNameLabel = gameObject.GetComponent<UILabel>();

        InitialiseLabel();
    }

    private void Update()
    {
    }

    private void OnEnable()
    {
    }

    //==========================================================================================
    // Methods
    //==========================================================================================
    private void InitialiseLabel()
    {
        switch (CurrentPlayerLabelType)
        {
            case PlayerLabelType.Player:
                mPlayerNameLabel.text = AuthenticationManager.Get.PlayerAlias;
                // A MaxChars of zero or less leaves the full alias; a positive value passes it
                // through TruncateString.
                if (MaxChars > 0)
                {
                    mPlayerNameLabel.text = HakitsuManager.TruncateString(mPlayerNameLabel.text, MaxChars);
                }
                break;
            case PlayerLabelType.Opponent:
                mPlayerNameLabel.text = MatchManager.Get.OpponentAlias;
                if (MaxChars > 0)
                {
                    mPlayerNameLabel.text = HakitsuManager.TruncateString(mPlayerNameLabel.text ,MaxChars);
                }
                break;
            default:
                // None, and any other value, clears the label.
                mPlayerNameLabel.text = string.Empty;
                break;
        }
    }
}

/*
 * Writes a progress summary into the UILabel on the same object, chosen by the inspector Type:
 * coding credits and bytes for the chop shop, the open match count for multiplayer, and completed
 * over total challenges for single player. The text is rebuilt on Start, on enable, and on
 * application pause or resume whenever a player exists. It is also rebuilt whenever PlayerManager
 * raises PlayerLoaded, which this component listens to only while enabled.
 */
using System;
using System.Text;
using UnityEngine;

public class PlayerProgress : CalletorBehaviour
{
    public enum PlayerProgressType
    {
        NONE,
        SINGLEPLAYER,
        MULTIPLAYER,
        CHOPSHOP,
    }

    public PlayerProgressType Type;

    private UILabel mLabel;
    /// <summary>
    /// Keeps PlayerLoaded from being subscribed twice, and keeps removal from running when nothing
    /// was added.
    /// </summary>
    private bool mAttachedToEvents = false;

    protected override void Awake()
    {
        base.Awake();

        mLabel = GetComponent<UILabel>();
    }

    private void Start()
    {
        if ( PlayerManager.Get.HavePlayer() )
        {
            Initialise();
        }
    }

    private void Update()
    {

    }

    private void OnEnable()
    {
        AttachToEvents();
        if ( PlayerManager.Get.HavePlayer() )
        {
            Initialise();
        }
    }

    private void OnDisable()
    {
        DetachFromEvents();
    }

    private void OnApplicationPause(bool paused)
    {
        if (PlayerManager.Get.HavePlayer())
        {
            Initialise();
        }
    }

    private void AttachToEvents()
    {
        if ( !mAttachedToEvents )
        {
            PlayerManager.Get.PlayerLoaded += HandlePlayerManagerGetPlayerLoaded;
            mAttachedToEvents = true;
        }
    }

    private void HandlePlayerManagerGetPlayerLoaded(object sender, EventArgs e)
    {
        Initialise();
    }

    private void DetachFromEvents()
    {
        if ( mAttachedToEvents )
        {
            PlayerManager.Get.PlayerLoaded -= HandlePlayerManagerGetPlayerLoaded;
            mAttachedToEvents = false;
        }
    }

    private void Initialise()
    {
        StringBuilder text = new StringBuilder();

        switch (Type)
        {
            case PlayerProgressType.CHOPSHOP:
            {
                // For example, 120 credits and 45 bytes produce "120cc/45B".
                text.Append( PurchaseManager.Get.GetCurrentCodingCredits() );
                text.Append( "cc/" );
                text.Append( PurchaseManager.Get.GetCurrentBytes() );
                text.Append( "B" );
                break;
            }

            case PlayerProgressType.MULTIPLAYER:
            {
                text.Append(MatchManager.Get.OpenMatches);
                break;
            }

            case PlayerProgressType.SINGLEPLAYER:
                {
                    // For example, 3 of 10 challenges completed shows as "3/10".
                    text.Append(ChallengeManager.Get.GetTotalNumChallengesCompleted());
                    text.Append("/");
                    text.Append(ChallengeManager.Get.GetTotalNumChallenges());
                    break;
                }

            default:
            {
                // NONE leaves the builder empty, so the label is set to an empty string.
                break;
            }
        }

        mLabel.text = text.ToString();
    }
}

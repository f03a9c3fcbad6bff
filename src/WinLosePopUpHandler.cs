/*
 * Shows the end-of-match popup: win or loss text, a credit reward scaled by coding style, and a
 * count-up of those credits. PopUpWinOrLosePopUp fills the labels, activates the object and starts
 * AnimateBanner. AnimateBanner reveals the parts one step at a time with a sound for each and,
 * when there is a reward, sets mIsCounterInit. Update then starts the count-up on a following
 * frame and lerps the label from 0 to the total.
 */
using System.Collections.Generic;
using System.Collections;
using System;
using UnityEngine;

public class WinLosePopUpHandler : CalletorBehaviour
{
    // Sprite 
    private const string cSpriteCodeFinger = "IconBeginner";
    private const string cSpriteAutoCompleteBoost = "IconJuniorCoder";
    private const string cSpriteAutoComplete = "IconCoder";
    private const string cSpriteFreeCoding = "IconHacker";

    // TextId 
    private const string cOpponentResignedTitleTextId = "OPPONENT_RESIGNED_MESSAGE";
    private const string cCurrentPlayerResignedTitleTextId = "YOU_RESIGNED_MESSAGE";
    private const string cYouDefeated = "DOJO_VICTORY";
    private const string cYouWereDefeated = "DOJO_DEFEAT";
    private const string cMultiplierTextId = "DOJO_MULTIPLIER";

    // UI Stuff
    public UILabel LabelVictory;
    public UILabel LabelCodingCredit;
    public UILabel LabelOptionalMessage;
    public UILabel LabelMultiplier;
    public UISprite MultiplierDecal;
    public UISprite MultiplierDecal2;

    /// <summary>
    /// Seconds of delay before each reveal step in AnimateBanner.
    /// </summary>
    private const float mStepTime = 1f;
    /// <summary>
    /// Set by the latest Awake; Get returns null until some instance has awoken.
    /// </summary>
    private static WinLosePopUpHandler mInstance;

    /// <summary>
    /// The count-up runs in two stages: AnimateBanner sets mIsCounterInit, the next Update turns it
    /// into mIsRunCounter and records the start time, and Update clears mIsRunCounter once progress
    /// reaches 1.
    /// </summary>
    private bool mIsRunCounter = false;
    private bool mIsCounterInit = false;
    private float mCounterStartingTime = 0;
    private float mTotalTimeLengthOfCountUp = 1f;
    private uint mToTalCodeCreditGot = 0;
    private uint mCurrentStep = 0;

    public AudioClip Test;

    public static WinLosePopUpHandler Get { get { return mInstance; } }

    protected override void Awake()
    {
        base.Awake();
        mInstance = this;
        // Deactivating here stops this object's Update from running until PopUpWinOrLosePopUp
        // activates it.
        this.gameObject.SetActive(false);
    }

    public void PopUpWinOrLosePopUp( bool isPlayerWinner, bool doesAwardCredits, bool isResignedMatch )
    {
        // Init
        LabelOptionalMessage.text = string.Empty;
        CodingStyle codingStyle;
        uint percentage = 0;
        uint codeCreditGot = 0;

        // Change data region
        if (isPlayerWinner)
        {
            // Set Box Up Win Message
            LabelVictory.text = TextManager.Get.RequestText("MATCH_VICTORIOUS");

            // AwardGold 
            if (doesAwardCredits)
            {
                // The base reward is 100 for a win and 50 for a loss, and it stays 0 when credits
                // are not awarded.
                codeCreditGot = 100u;
            }

            // Check if it's Resigned Match
            if (isResignedMatch)
            {
                LabelOptionalMessage.text = TextManager.Get.RequestText(cOpponentResignedTitleTextId);
            }
            else
            {
                LabelOptionalMessage.text = TextManager.Get.RequestText(cYouDefeated);
            }
        }
        else
        {
            // Set Box Up Lose Message
            LabelVictory.text = TextManager.Get.RequestText("MATCH_DEFEATED");

            if (doesAwardCredits)
            {
                codeCreditGot = 50u;
            }

            if (isResignedMatch)
            {
                LabelOptionalMessage.text = TextManager.Get.RequestText(cCurrentPlayerResignedTitleTextId);
            }
            else
            {
                LabelOptionalMessage.text = TextManager.Get.RequestText(cYouWereDefeated);
            }
        }

        // Get Credit Data
        codingStyle = DojoManager.Get.GetCodingStyle();

        // The coding style sets the multiplier from 1 to 4; for example, a win with credits under
        // AutoComplete gives 3 × 100 = 300, and a loss under FreeCoding gives 4 × 50 = 200.
        switch (codingStyle)
        {
            case CodingStyle.CodeFinger:
                percentage = 1;
                MultiplierDecal.spriteName = cSpriteCodeFinger;
                MultiplierDecal2.spriteName = cSpriteCodeFinger;
                break;
            case CodingStyle.AutoCompleteBoost:
                percentage = 2;
                MultiplierDecal.spriteName = cSpriteAutoCompleteBoost;
                MultiplierDecal2.spriteName = cSpriteAutoCompleteBoost;
                break;
            case CodingStyle.AutoComplete:
                percentage = 3;
                MultiplierDecal.spriteName = cSpriteAutoComplete;
                MultiplierDecal2.spriteName = cSpriteAutoComplete;
                break;
            case CodingStyle.FreeCoding:
                percentage = 4;
                MultiplierDecal.spriteName = cSpriteFreeCoding;
                MultiplierDecal2.spriteName = cSpriteFreeCoding;
                break;
            // An unlisted style keeps the multiplier at 1 and leaves both decal sprites as they
            // were.
            default:
                percentage = 1;
                break;
        }

        // Calculate Credit Earn after Multi
        uint finalCreditReward = percentage * codeCreditGot;

        // Pass finalReward to mTotalCodeCredit for Step Calculation
        mToTalCodeCreditGot = finalCreditReward;

        // Tell User what they got 
        LabelCodingCredit.text = "0";
        // The multiplier text id is used as a format string that receives the multiplier as its
        // first argument.
        LabelMultiplier.text = string.Format( TextManager.Get.RequestText(cMultiplierTextId), percentage);

        // Look
        this.gameObject.SetActive(true);
        // The object is activated first, since Unity cannot start a coroutine on an inactive
        // GameObject.
        StartCoroutine(AnimateBanner());
    }

    private IEnumerator AnimateBanner()
    {
        yield return new WaitForSeconds(mStepTime);
        LabelCodingCredit.gameObject.SetActive(true);
        // Each reveal replays the AudioSource's current clip, which is Test once a count-up has
        // started.
        audio.Play();

        // This reveal step, with its extra delay, runs only when the optional message label has
        // text.
        if (!LabelOptionalMessage.text.Equals(string.Empty))
        {
            yield return new WaitForSeconds(mStepTime);
            LabelOptionalMessage.gameObject.SetActive(true);
            audio.Play();
        }

        yield return new WaitForSeconds(mStepTime);
        MultiplierDecal.gameObject.SetActive(true);
        audio.Play();

        yield return new WaitForSeconds(mStepTime);
        audio.Play();
        // A zero reward skips the count-up and leaves the label at "0".
        if( mToTalCodeCreditGot != 0 )
        {
            mIsCounterInit = true;
        }
        else
        {
            LabelCodingCredit.text = "0";
        }

        yield return 1;
    }

    void Update()
    {
        if( mIsRunCounter )
        {
            float currentTime = Time.timeSinceLevelLoad;
            // Progress is elapsed seconds divided by the count-up length; with a length of 1 and a
            // total of 300, the label shows 150 at 0.5 seconds.
            float stepProgress = (currentTime - mCounterStartingTime) / mTotalTimeLengthOfCountUp;

            if( stepProgress < 1 )
            {
                mCurrentStep = (uint)Mathf.Lerp( 0, mToTalCodeCreditGot, stepProgress );

                LabelCodingCredit.text = mCurrentStep.ToString();
            }
            else
            {
                // The exact total is written once progress reaches 1, and the counter then stops.
                LabelCodingCredit.text = mToTalCodeCreditGot.ToString();
                mIsRunCounter = false;
            }
        }
        else if( mIsCounterInit )
        {
            // The count-up clip replaces the AudioSource clip and stays assigned for later plays.
            audio.clip = Test;
            audio.Play();

            mCounterStartingTime = Time.timeSinceLevelLoad;
            mCurrentStep = 0;

            mIsCounterInit = false;
            mIsRunCounter = true;
        }
    }
}

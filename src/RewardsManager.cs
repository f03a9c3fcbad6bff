using System;
using UnityEngine;

public class RewardsManager : CalletorBehaviour
{
    private const string cCombatSet = "combat";
    private const string cStealthSet = "stealth";
    private const string cUnlockTextPrefix = "REWARDS_UNLOCK_";

    private static RewardsManager mInstance = null;

    private string mLobbyMessage;
    private int mLobbyCodingCredits;

    public static RewardsManager Get
    {
        get { return mInstance; }
    }

    /// <summary>
    /// Set when a bonus waits for the lobby; the lobby clears it before ShowEntherTheLobbyMessage.
    /// </summary>
    public bool TriggerBonusOnEnterLobby
    {
        get;
        set;
    }

    protected override void Awake()
    {
        base.Awake();
        if (mInstance != null && mInstance != this)
        {
            Debug.Log("RewardsManager - we were instantiating a second copy of RewardsManager, so destroying this instance");
            DestroyImmediate(gameObject, true);
            return;
        }

        DontDestroyOnLoad(this);
        mInstance = this;
    }

    /// <summary>
    /// Keeps the message and the credits until the player enters the lobby. Bonuses added before
    /// then add up and the last message is shown.
    /// </summary>
    public void SetAwordCodingCreditsOnEnterLobby(string message, int codingCredits)
    {
        mLobbyMessage = message;
        mLobbyCodingCredits += codingCredits;
        TriggerBonusOnEnterLobby = true;
    }

    /// <summary>
    /// Gives the waiting coding credits and tells the player.
    /// </summary>
    public void ShowEntherTheLobbyMessage()
    {
        if (mLobbyCodingCredits > 0)
        {
            PurchaseManager.Get.GiveCodingCredits((uint)mLobbyCodingCredits);
        }
        mLobbyCodingCredits = 0;

        if (!string.IsNullOrEmpty(mLobbyMessage))
        {
            MessageBox.Show(mLobbyMessage, true, false, Vector3.zero, MessageBox.Anchor.Center, 600, 180);
        }
        mLobbyMessage = null;
    }

    /// <summary>
    /// Unlocks every locked item whose challenge set the player has now completed.
    /// </summary>
    public void ChallangeFinished()
    {
        foreach (PurchaseItem item in PurchaseManager.Get.GetLockedPurchaseItems())
        {
            string setName = GetRequiredChallengeSet(item.KPurchaseId);
            if (setName != null && IsChallengeSetCompleted(setName))
            {
                PurchaseManager.Get.UnLockItem(item.KPurchaseId, 0);
            }
        }
    }

    /// <summary>
    /// The text telling how the item is unlocked; empty when no challenge set unlocks it.
    /// </summary>
    public string GetUnlockRequirement(string purchaseId)
    {
        string setName = GetRequiredChallengeSet(purchaseId);
        if (setName == null)
        {
            return string.Empty;
        }
        return TextManager.Get.RequestText(cUnlockTextPrefix + setName.ToUpperInvariant());
    }

    /// <summary>
    /// Electric weapons and the third code walker slot come with the combat challenges, fire weapons
    /// and the fourth slot with the stealth challenges.
    /// </summary>
    private static string GetRequiredChallengeSet(string purchaseId)
    {
        if (string.IsNullOrEmpty(purchaseId))
        {
            return null;
        }
        if (purchaseId.EndsWith("_ELECTRIC") || purchaseId == "CODE_WALKER_SLOT_3")
        {
            return cCombatSet;
        }
        if (purchaseId.EndsWith("_FIRE") || purchaseId == "CODE_WALKER_SLOT_4")
        {
            return cStealthSet;
        }
        return null;
    }

    /// <summary>
    /// Every challenge of the set has a star at one coding level at least.
    /// </summary>
    private static bool IsChallengeSetCompleted(string setName)
    {
        foreach (CodingStyle codingStyle in Enum.GetValues(typeof(CodingStyle)))
        {
            if (codingStyle == CodingStyle.NotSet)
            {
                continue;
            }
            if (ChallengeManager.Get.AllChallengesCompleted(setName, codingStyle))
            {
                return true;
            }
        }
        return false;
    }
}

/*
 * Represents a player's core on the board. Its owner, grid position, health and team are plain
 * data, and the fields in the region hold links to the scene model. Hacking lowers health with a
 * floor of zero. SetModel must run before any method that touches the model, the selection icon or
 * the blast effect.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerCore
{
    public string Player = "NoPlayer";

    public Vector2Serializable GridPosition = new Vector2Serializable(-1, -1);

    public int CurrentHealth;
    public int MaxHealth;

    public Team Team { get; set; }

    #region mNonSerialisedData

    private GameObject mCoreModel;
    private SelectionIconCore mSelectionIconCore;
    private GameObject mBlastEffectPrefab;
    private const string cExplodeResourcePath = "CoreEffects/CoreExplode";
    //3D Model info to be accessed
    private const int cTotalNoOfRingsAvailable = 2;
    private const string cPowerCoreLifeRingNamePrefix = "core_life_0";
    private GameObject mCoreCenter;

    #endregion

    public PlayerCore()
    {
    }

    public PlayerCore(string playerId, int health, Vector2Serializable position, Team team)
    {
        Player = playerId;

        CurrentHealth = health;
        MaxHealth = health;
        GridPosition = position;
        Team = team;
    }

    /// <summary>
    /// The position gets its own copy, while the model, icon and effect references are shared with
    /// the original.
    /// </summary>
    public PlayerCore Clone()
    {
        PlayerCore clone = (PlayerCore)this.MemberwiseClone();

        clone.GridPosition = this.GridPosition.Clone();

        return clone;
    }

    
    public void SetSelected(bool isSelected, bool isCurrPlayer)
    {
        mSelectionIconCore.SetSelected(isSelected, isCurrPlayer);
    }

    /// <summary>
    /// True when the hack would leave health at zero or below. With 3 health, a hack of 3 gives 0
    /// and returns true, while a hack of 2 leaves 1 and returns false.
    /// </summary>
    public bool IsHackWillDestroyCore(int hackAmount)
    {
        int potentialBalance = CurrentHealth - hackAmount;
        bool isHackWillDestroyCore = potentialBalance <= 0 ? true : false;
        return isHackWillDestroyCore;
    }

    public void Hack(int hackAmount)
    {
        // Health is clamped at 0, so 2 health hacked for 5 ends at 0, not -3.
        CurrentHealth -= hackAmount;
        if (CurrentHealth < 0)
        {
            CurrentHealth = 0;
        }

        // The new location is the core's present position, so the core stays on its tile.
        GridPosition = GenerateNewCoreLocation(this);
    }

    public void ToggleHackEffect(bool state)
    {
        mCoreModel.transform.Find("hack_effect").gameObject.SetActive(state);
    }

    public void ResetSelectionIcon()
    {
        mSelectionIconCore.InitForDojo();
    }

    /// <summary>
    /// Stores the scene model, finds the selection icon among its children and registers this core
    /// with it, loads the explosion prefab from Resources, and keeps the child named core if there
    /// is one.
    /// </summary>
    public void SetModel(GameObject model)
    {
        mCoreModel = model;
        mSelectionIconCore = mCoreModel.GetComponentInChildren<SelectionIconCore>();
        mSelectionIconCore.SetCoreModel(this);
        mBlastEffectPrefab = Resources.Load(cExplodeResourcePath) as GameObject;
        Transform coreTransform = mCoreModel.transform.FindChild("core");
        if (coreTransform != null)
        {
            mCoreCenter = coreTransform.gameObject;
        }
    }

    /// <summary>
    /// Skipped when the prefab failed to load. The effect spawns at the core's x and z but at the
    /// prefab's own height, and then the core model's animation plays.
    /// </summary>
    public void BlastOnFinalHack()
    {
        if (mBlastEffectPrefab != null)
        {
            GameObject blastEffect = GameObject.Instantiate(mBlastEffectPrefab) as GameObject;
            Vector3 effectPosition = mCoreModel.transform.position;
            effectPosition.y = mBlastEffectPrefab.transform.position.y;
            blastEffect.transform.position = effectPosition;
            mCoreModel.animation.Play();
        }
    }

    private void DestroyCore()
    {
        mCoreCenter.SetActive(false);
    }

    private Vector2Serializable GenerateNewCoreLocation(PlayerCore core)
    {
        return core.GridPosition;
    }
}

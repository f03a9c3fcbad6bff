using System;
using UnityEngine;

/// <summary>
/// Persistent singleton for the tutorials. The types a player has watched are kept in
/// SaveData.TutorialWatchedList.
/// </summary>
public class TutorialManager : CalletorBehaviour
{
    /// <summary>
    /// Stored by name in the save file, so renaming a value loses it from existing saves.
    /// </summary>
    public enum TutorialType
    {
        Dojo,
        ArenaSelect,
        Lobby,
        ChopShop
    }

    #region Singleton

    private static TutorialManager mInstance = null;

    public static TutorialManager Get
    {
        get { return mInstance; }
    }

    #endregion

    public event EventHandler TutorialDismissed;

    protected override void Awake()
    {
        Debug.Log("TutorialManager.Awake()");
        base.Awake();

        if (mInstance != null && mInstance != this)
        {
            Debug.Log("TutorialManager - we were instantiating a second copy of TutorialManager, so destroying this instance");
            DestroyImmediate(gameObject, true);
            return;
        }

        DontDestroyOnLoad(this);
        mInstance = this;
    }
}

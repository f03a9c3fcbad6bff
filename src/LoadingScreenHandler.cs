using UnityEngine;

/// <summary>
/// Persistent singleton that takes the game to the loading scene, whose LoadLevel script then
/// loads HakitsuManager.LevelToLoad.
/// </summary>
public class LoadingScreenHandler : CalletorBehaviour
{
    private const string LoadingSceneName = "SlimLoadingScene";

    private static LoadingScreenHandler mInstance = null;

    public static LoadingScreenHandler Get()
    {
        return mInstance;
    }

    protected override void Awake()
    {
        base.Awake();

        if (mInstance != null && mInstance != this)
        {
            Debug.Log("LoadingScreenHandler - we were instantiating a second copy of LoadingScreenHandler, so destroying this instance");
            DestroyImmediate(gameObject, true);
            return;
        }

        DontDestroyOnLoad(this);
        mInstance = this;
    }

    /// <summary>
    /// HakitsuManager sets LevelToLoad before calling this.
    /// </summary>
    public void StartLoading()
    {
        Application.LoadLevel(LoadingSceneName);
    }
}

/*
 * Pools heavy and medium bot GameObjects so they are reused rather than recreated. A single
 * persistent instance loads both prefabs and one default config per bot type when it wakes. GetBot
 * takes the first free bot of the type or instantiates a new one, files it under the caller's tag,
 * resets it and applies a config. ReleaseBot finds the bot by that tag, deactivates and cleans it,
 * and returns it to the free list. Each type keeps its own free list and its own tag-keyed in-use
 * dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BotPool : CalletorBehaviour
{
    /// <summary>
    /// Prefabs are static and are reloaded by the Awake of any instance that passes the duplicate
    /// check.
    /// </summary>
    private static GameObject sBotPrefabHeavy;
    private static GameObject sBotPrefabMedium;

    /// <summary>
    /// Running counters used only to name new bots, e.g. Heavy_0, Heavy_1; because they are static,
    /// they keep counting across instances.
    /// </summary>
    private static int sNumHeavyBots;
    private static int sNumMediumBots;

    private Transform mPooledBotsRoot;
    private readonly string sBotPrefabHeavyName = "HeavyBot";
    private readonly string sBotPrefabMediumName = "MediumBot";
    private readonly string sBotDefaultLayerName = "Default";

    // Default bot data for each type of bot, loaded at startup
    private Dictionary<BotType, BotConfig> mDefaultBotConfigs;

    private List<GameObject> mBotPoolFreeHeavy = new List<GameObject>();

    // Bots in use, keyed by the tag they were requested with
    private Dictionary<string, GameObject> mBotPoolUsedHeavy = new Dictionary<string, GameObject>();
    /// <summary>
    /// Each type has its own dictionaries, so the same tag can be in use for a medium bot and a
    /// heavy bot at once.
    /// </summary>
    private List<GameObject> mBotPoolFreeMedium = new List<GameObject>();
    private Dictionary<string, GameObject> mBotPoolUsedMedium = new Dictionary<string, GameObject>();

    #region Singleton
    private static BotPool mInstance = null;

    public static BotPool Get { get { return mInstance; } }
    #endregion

    #region Magic Methods
    protected override void Awake()
    {
        Debug.Log("BotPool.Awake()");
        base.Awake();

        // A later copy destroys its whole GameObject, with asset destruction allowed, and returns
        // before it can replace the stored instance or reload data.
        if (mInstance != null && mInstance != this)
        {
            Debug.Log("BotPool - we were instantiating a second copy of BotPool, so destroying this instance");
            DestroyImmediate(gameObject, true);
            return;
        }
        
        DontDestroyOnLoad(this);
        mInstance = this;

        // Both newly created and released bots are parented under this child.
        mPooledBotsRoot = transform.FindChild("PooledBots");

        sBotPrefabHeavy = (GameObject)Resources.Load(sBotPrefabHeavyName);
        sBotPrefabMedium = (GameObject)Resources.Load(sBotPrefabMediumName);

        LoadDefaultBitData();
    }
    #endregion

    #region Public Methods
    public GameObject GetDefaultBot(BotType botType, string tag)
    {
        // Get the default config for the bot type, then fetch a bot configured with it
        BotConfig config = FetchDefaultBotConfig(botType);
        return GetBot(botType, tag, config);
    }

    public GameObject GetBot(BotType botType, string tag, BotConfig botConfig)
    {
        // InvalidBot is treated as Heavy.
        if (botType == BotType.InvalidBot) botType = BotType.Heavy;
        GameObject gm;

        switch (botType)
        {
            case BotType.Medium:
                if (mBotPoolFreeMedium.Count == 0)
                {
                    gm = CreateBot(botType);
                    gm.transform.parent = mPooledBotsRoot;
                    // Dictionary.Add throws if the tag is already in use for this type, so a tag
                    // must be released before it is used again.
                    mBotPoolUsedMedium.Add(tag, gm);
                }
                else
                {
                    // Reuses the first free bot, moving it from the free list into the in-use
                    // dictionary.
                    gm = mBotPoolFreeMedium[0];
                    mBotPoolFreeMedium.Remove(gm);
                    mBotPoolUsedMedium.Add(tag, gm);
                }
                break;

            case BotType.Heavy:
                if (mBotPoolFreeHeavy.Count == 0)
                {
                    gm = CreateBot(botType);
                    gm.transform.parent = mPooledBotsRoot;
                    mBotPoolUsedHeavy.Add(tag, gm);
                }
                else
                {
                    gm = mBotPoolFreeHeavy[0];
                    mBotPoolFreeHeavy.Remove(gm);
                    mBotPoolUsedHeavy.Add(tag, gm);
                }
                break;
            default:
                gm = null;
                break;
        }

        // bot reset needs to happen before gameObject is configured
        ResetBot(gm);

        gm.GetComponent<BotVisualsConfig>().ConfigureBot(botConfig);

        return gm;
    }

    public void ReleaseBot(string tag)
    {
        // Medium is checked first, so a tag held in both dictionaries releases the medium bot; an
        // unknown tag does nothing.
        if (mBotPoolUsedMedium.ContainsKey(tag))
            ReleaseBot(BotType.Medium, tag);

        else if (mBotPoolUsedHeavy.ContainsKey(tag))
            ReleaseBot(BotType.Heavy, tag);
    }

    /// <summary>
    /// The dictionary indexer throws KeyNotFoundException when the tag is not in use for the given
    /// type, unlike the tag-only overload.
    /// </summary>
    public void ReleaseBot(BotType botType, string tag)
    {
        switch (botType)
        {
            case BotType.Medium:
                var gm = mBotPoolUsedMedium[tag];
                gm.transform.parent = mPooledBotsRoot;
                // The bot is deactivated first; then its cameras, layer and skin are cleaned, and
                // finally it moves from the in-use dictionary to the end of the free list.
                gm.SetActive(false);

                DeactivateAnyHeelCams(gm);
                ChangeLayerOfReleasedBot(gm);
                UnloadSkin(gm);

                mBotPoolUsedMedium.Remove(tag);
                mBotPoolFreeMedium.Add(gm);
                break;

            case BotType.Heavy:
                var gmHeavy = mBotPoolUsedHeavy[tag];
                gmHeavy.transform.parent = mPooledBotsRoot;
                gmHeavy.SetActive(false);

                DeactivateAnyHeelCams(gmHeavy);
                ChangeLayerOfReleasedBot(gmHeavy);
                UnloadSkin(gmHeavy);

                mBotPoolUsedHeavy.Remove(tag);
                mBotPoolFreeHeavy.Add(gmHeavy);
                break;

            default:
                break;
        }
    }

    private void DeactivateAnyHeelCams(GameObject releasedBot)
    {
        if (releasedBot == null)
            return;

        // Every direct child of BotCams is switched off, so the bot must have that child.
        Transform botCamsComponent = releasedBot.transform.FindChild("BotCams");

        for (int i = 0; i < botCamsComponent.childCount; i++)
        {
            botCamsComponent.GetChild(i).gameObject.SetActive(false);
        }
    }
    #endregion

    #region Private Methods
    // Load default bot data from resources
    private void LoadDefaultBitData()
    {
        mDefaultBotConfigs = new Dictionary<BotType, BotConfig>();

        // Loads one config per enum value except InvalidBot; for example, Heavy reads the text
        // asset ChopShop/DefaultBot_Heavy.
        foreach (BotType botType in Enum.GetValues(typeof(BotType)))
        {
            if (botType == BotType.InvalidBot)
                continue;

            var botConfigAssetName = "ChopShop/DefaultBot_" + botType;

            TextAsset defaultBotTextAsset = (TextAsset)Resources.Load(botConfigAssetName, typeof(TextAsset));
            BotConfig defaultBotConfig = Serialization.DeserialiseFromTextAsset<BotConfig>(defaultBotTextAsset);

            mDefaultBotConfigs.Add(botType, defaultBotConfig);
        }
    }

    private BotConfig FetchDefaultBotConfig(BotType type)
    {
        BotConfig config = new BotConfig();
        // When the type is missing, TryGetValue sets config to the default value of BotConfig,
        // replacing the instance created above.
        bool found = mDefaultBotConfigs.TryGetValue(type, out config);

        return config;
    }

    private void UnloadSkin(GameObject botGameObject)
    {
        BotVisualsConfig botVisConfig = botGameObject.GetComponent<BotVisualsConfig>();

        if (botVisConfig != null)
        {
            botVisConfig.UnloadCurrentSkin();
        }
    }

    private void ChangeLayerOfReleasedBot(GameObject gm)
    {
        // Only the root's layer is tested: if it is already Default, children on other layers are
        // left as they are. Otherwise every descendant, inactive ones included, is moved to
        // Default.
        if (gm.layer != LayerMask.NameToLayer(sBotDefaultLayerName))
        {
            var transforms = gm.GetComponentsInChildren<Transform>(true);
            foreach (var transform in transforms)
            {
                transform.gameObject.layer = LayerMask.NameToLayer(sBotDefaultLayerName);
            }
        }
    }

    #endregion

    #region static methods

    private static GameObject CreateBot(BotType botType)
    {
        GameObject gm = null;
        switch (botType)
        {
            case BotType.Heavy:
                gm = (GameObject)Instantiate(sBotPrefabHeavy, Vector3.zero, Quaternion.identity);
                // Post-increment: the first heavy bot is named Heavy_0 and the counter becomes 1.
                gm.name = string.Format("{0}_{1}", botType.ToString(), sNumHeavyBots++);
                break;

            case BotType.Medium:
                gm = (GameObject)Instantiate(sBotPrefabMedium, Vector3.zero, Quaternion.identity);
                gm.name = string.Format("{0}_{1}", botType.ToString(), sNumMediumBots++);
                break;

            default:
                break;
        }

        return gm;
    }

    private static void ResetBot(GameObject bot)
    {
        // The path code_floor/SelectionIconNew must exist under the bot, because .gameObject is
        // read from the transform that is found.
        var selectionIconGM = bot.transform.FindChild("code_floor/SelectionIconNew").gameObject;
        var selectionIcon = selectionIconGM.GetComponent<SelectionIcon>();

        // The bool cast uses Unity's object existence test, so a missing component skips hiding
        // the health bar.
        if ((bool)selectionIcon)
        {
            selectionIcon.HideHealthBar();
        }

        DojoGraphicsManager.ResetEyeBeamColour(bot);

        // Scale and position are reset relative to the current parent and rotation in world space,
        // after which the bot is activated.
        bot.transform.localScale = Vector3.one;
        bot.transform.localPosition = Vector3.zero;
        bot.transform.rotation = Quaternion.identity;
        bot.SetActive(true);
    }
    #endregion
}

/*
 * Builds and swaps the 3D bot previews on the new-game menu. There are four display slots,
 * BotItem0 to BotItem3. For each slot, one pooled bot per non-None BotType is parented under the
 * slot, set to a looping idle and hidden, and one of them is recorded as the slot's active
 * preview. SetBotConfig dresses the preview of the config's rig type and makes it the visible one.
 * InitHandler must run before SetBotConfig, and disabling the component returns the slot bots to
 * BotPool.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class NewGameMenuBotsHandler : CalletorBehaviour
{
    /// <summary>
    /// Pairs a pooled GameObject with the id it was taken under; BotPool.ReleaseBot needs that id
    /// to take it back.
    /// </summary>
    public class PooledBots
    {
        public GameObject ConfigedBot = null;
        public string PoolId;

        public PooledBots(GameObject _ConfigedBot, string _PoolId)
        {
            ConfigedBot = _ConfigedBot;
            PoolId = _PoolId;
        }

        public BotVisualsConfig FetchVConfig()
        {
            if (ConfigedBot == null)
                return null;

            return ConfigedBot.GetComponent<BotVisualsConfig>();
        }
    }

    private List<Transform> mBotTransforms = new List<Transform>();

    /// <summary>
    /// The list index is the slot, 0 to 3. Each dictionary maps a rig type to that slot's preview
    /// for it.
    /// </summary>
    private List<Dictionary<BotType, PooledBots>> mLeftSlots;

    private List<PooledBots> mPopUpList;

    private Dictionary<BotType, int> mNoOfBotsTakenFromPool;
    /// <summary>
    /// The preview currently shown in each slot; SetBotConfig hides the old one before replacing
    /// it.
    /// </summary>
    private PooledBots[] ActiveLeftSlotPooledBot;

    protected override void Awake()
    {
        base.Awake();

        // Find only locates active objects, so all four BotItem objects must be active at Awake,
        // or botItem is null here.
        for (int lbSlot = 0; lbSlot < 4; lbSlot++)
        {
            String transformName = "BotItem" + lbSlot;
            GameObject botItem = GameObject.Find(transformName);
            mBotTransforms.Add(botItem.transform);
        }
    }

    void OnDisable()
    {
        RecycleBots();
    }

    public void InitHandler()
    {
        InitVariables();
        InitialiseBots();
    }

    /// <summary>
    /// Colliders are re-enabled before each bot goes back to the pool. The lists are then cleared,
    /// so a second call releases nothing again. The null check covers a disable before InitHandler
    /// has ever run.
    /// </summary>
    public void RecycleBots()
    {
        if (mLeftSlots == null)
        {
            return;
        }

        foreach (var leftSlot in mLeftSlots)
        {
            foreach (var item in leftSlot)
            {
                item.Value.ConfigedBot.collider.enabled = true;
                BotPool.Get.ReleaseBot(item.Value.PoolId);
            }
        }

        foreach (var popup in mPopUpList)
        {
            popup.ConfigedBot.collider.enabled = true;
            BotPool.Get.ReleaseBot(popup.PoolId);
        }

        mLeftSlots.Clear();
        mPopUpList.Clear();
    }

    /// <summary>
    /// Sets the bot config.
    /// </summary>
    /// <param name="leftSideTabIndex">Left side tab index.  Where the bot will be placed.</param>
    /// <param name="selectedConfigIndex">Selected config index.  The config we are loading into the visual representation</param>
    public void SetBotConfig(int leftSideTabIndex, int selectedConfigIndex)
    {
        BotConfig _b = HakitsuManager.Get.GetBotConfig(selectedConfigIndex);
        
        // A config with no rig type is written back as Heavy. Every slot holds an entry for each
        // non-None type, so the lookup below finds a key.
        if (_b.TheBotLoadOutConfigs.BotRigType == BotType.None)
        {
            _b.TheBotLoadOutConfigs.BotRigType = BotType.Heavy;
        }

        PooledBots _dVR = mLeftSlots[leftSideTabIndex][_b.TheBotLoadOutConfigs.BotRigType];

        BotVisualsConfig _temp = _dVR.FetchVConfig();

        _temp.ConfigureBot(_b);

        // The old preview is hidden before the swap. If the new preview is the same object, hiding
        // and then showing leaves it visible.
        ActiveLeftSlotPooledBot[leftSideTabIndex].ConfigedBot.SetActive(false);

        ActiveLeftSlotPooledBot[leftSideTabIndex] = _dVR;

        ActiveLeftSlotPooledBot[leftSideTabIndex].ConfigedBot.SetActive(true);
    }

    #region private functions

    private void InitialiseBots()
    {

        for (int i = 0; i < 4; i++)
        {
            foreach (BotType bot in System.Enum.GetValues(typeof(BotType)))
            {
                if (bot == BotType.None)
                {
                    continue;
                }

                // Unique per slot and type; for example slot 2 with Heavy gives
                // NewGameMenu_Left_2_Heavy. The same string is later the PoolId used for release.
                String itemName = String.Format("NewGameMenu_Left_{0}_{1}", i, bot.ToString());

                GameObject config = BotPool.Get.GetDefaultBot(bot, itemName);
                
                string visualItemTransformName = "BotItem" + i.ToString();
                
                config.transform.parent     = GameObject.Find(visualItemTransformName).transform;

                //we must reset everything because we are now going to use it as a visual only
                config.transform.localPosition = Vector3.zero;
                // Resets the local transform so the bot sits at the slot origin, tilted 7 degrees
                // and turned 180 degrees.
                config.transform.localRotation = Quaternion.Euler(7, 180, 0);
                config.transform.localScale = new Vector3(1, 1, 1);

                //we dont need the sound for this bot
                //we just need the bot avatar
                config.GetComponent<BotSoundHandler>().enabled = false;
                
                String animName = "cs_Idle";
                Animation anim  = config.animation;
                anim[animName].wrapMode = WrapMode.Loop;
                // Each bot starts at a random time within the clip, so the idle loops in different
                // slots do not run in step.
                float animTime = UnityEngine.Random.Range(0f, config.animation[animName].length);
                config.animation[animName].time = animTime;
                anim.Play(animName);

                config.SetActive(false);
                PooledBots pooled = new PooledBots(config, itemName);
                mLeftSlots[i].Add(bot, pooled);
            }

            // Heavy is the initial active entry, so the first SetBotConfig has an object to hide.
            ActiveLeftSlotPooledBot[i] = mLeftSlots[i][BotType.Heavy];
        }

        // Slot i gets config i, so slot 0 shows config 0 through slot 3 showing config 3.
        for (int i = 0; i < mLeftSlots.Count; i++)
        {
            SetBotConfig(i, i);
        }
    }

    /// <summary>
    /// Fresh containers are made on every InitHandler. The four dictionaries match the four BotItem
    /// transforms.
    /// </summary>
    private void InitVariables()
    {
        mLeftSlots = new List<Dictionary<BotType, PooledBots>>();
        Dictionary<BotType, PooledBots> dpb00 = new Dictionary<BotType, PooledBots>();
        mLeftSlots.Add(dpb00);

        Dictionary<BotType, PooledBots> dpb01 = new Dictionary<BotType, PooledBots>();
        mLeftSlots.Add(dpb01);

        Dictionary<BotType, PooledBots> dpb02 = new Dictionary<BotType, PooledBots>();
        mLeftSlots.Add(dpb02);

        Dictionary<BotType, PooledBots> dpb03 = new Dictionary<BotType, PooledBots>();
        mLeftSlots.Add(dpb03);

        mPopUpList = new List<PooledBots>();

        mNoOfBotsTakenFromPool = new Dictionary<BotType, int>();
        foreach (BotType bot in System.Enum.GetValues(typeof(BotType)))
        {
            if (bot == BotType.None)
            {
                continue;
            }

            mNoOfBotsTakenFromPool.Add(bot, 0);
        }

        ActiveLeftSlotPooledBot = new PooledBots[4];
    }

    #endregion
}

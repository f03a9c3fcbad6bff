/*
 * Shows the chop shop bots on two lifts and swaps them using lift animations. LoadBots waits for a
 * player, then takes two bots per bot type from BotPool, one slot per lift, and keeps them hidden
 * in a pool keyed by type. ActivateBotConfig configures the slot for the requested type either on
 * the visible lift in place or on the hidden lift, and in the second case starts both lift
 * animations. SetActiveLift, reached through ChopShopLift.SetMeAsActiveLift, swaps the active and
 * hidden indices and clears the busy flag. Tab and slot events from GUIChopShopEventManager play
 * weapon show-off animations and toggle the bot lights.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Handles the 3d Objects in chop shop hus configuring and animating the 3d bots
///  as well as giving other scripts access to some ChopShop3DScene objects
/// </summary>
public class ChopShop3DSceneHandler : CalletorBehaviour
{
    /// <summary>
    /// LoadBots appends the bot type name and slot index to this prefix, so the second bot of a
    /// type gets this prefix plus the type name plus "_1".
    /// </summary>
    private const string cPoolIdPreText = "ChopShopBot2_";
    
    public Vector3 LocalPosOf3DBots;
	public float LocalRotationOf3DObjects;
	public GameObject BotRoot;
	public Light [] BotEffectingLigts;

	
    /// <summary>
    /// Read only at index 0 and 1, as the active and the hidden lift.
    /// </summary>
    public ChopShopLift[] Lifts;
   

    
	private bool mIsBusy;
	/// <summary>
	/// Per bot type, a list of two pooled bots whose list index matches a lift id, so slot 0 is
	/// shown on lift 0 and slot 1 on lift 1.
	/// </summary>
	private Dictionary<BotType, List<PooledBotvConfig>> mBotVisualConfigs;
	private BotVisualsConfig mActiveConfig;
    private BotType mActiveBotType;
    private ChopShopLift mCurrentActiveLift;
    private int mActiveLift;
    /// <summary>
    /// Static counter that gives each run of the tab-switch coroutine a number for its log lines.
    /// </summary>
    private static int idS;
	/// <summary>
	/// Starts at 1 while mActiveLift starts at 0, so the first animated activation brings the bot
	/// up on lift 1.
	/// </summary>
	private int mHiddenLift = 1;


	private static ChopShop3DSceneHandler mInstance = null;
	public static ChopShop3DSceneHandler Get
	{
		get { return mInstance; }
	}
    /// <summary>
    /// True from the start of an animated ActivateBotConfig until SetActiveLift runs.
    /// </summary>
    public bool IsLiftAnimationsAreActive
    {
        get { return mIsBusy; }
    }
    private class PooledBotvConfig
    {
        public string PoolId;
        public BotVisualsConfig BotvConfig;
        public bool IsActive; 
        public PooledBotvConfig(BotVisualsConfig vCon, string poolId)
        {
            this.PoolId = poolId;
            this.BotvConfig = vCon; 
            this.IsActive = false;
        }
    }
    

	protected override void Awake()
	{
		base.Awake();
		mInstance = this;
	}
	
	public void Start() 
	{
		// mBotVisualConfigs stays null until LoadBots gets past its wait for a player, so
		// ActivateBotConfig or OnSceneUnload called before then would throw on the null
		// dictionary.
		StartCoroutine(LoadBots());
        GUIChopShopEventManager.Get.ChangeCodeWalkerSlot += HandleChangeCodeWalkerSlot;
        GUIChopShopEventManager.Get.ChangeLoadOutTabType += HandleChangeLoadOutTabType;  
	}

    private void OnDestroy()
    {
        GUIChopShopEventManager.Get.ChangeCodeWalkerSlot -= HandleChangeCodeWalkerSlot;
        GUIChopShopEventManager.Get.ChangeLoadOutTabType -= HandleChangeLoadOutTabType;
    }

    
    public void ActivateBotConfig(BotConfig botConfigInfo, bool doUpAnimation = true)
    { 
        // The busy flag stays set while the lift coroutines run and is cleared by SetActiveLift when
        // the lift animation ends.
        mIsBusy = true;
        BotType desiredType = botConfigInfo.TheBotLoadOutConfigs.BotRigType;
        // Same type already shown and no lift animation asked for, so the visible bot is only
        // reconfigured; the Undefined check keeps this path closed until a bot type has been
        // recorded.
        if(mActiveBotType == desiredType && !doUpAnimation && mActiveBotType != BotType.Undefined)
        {
            mActiveConfig.ConfigureBot(botConfigInfo);
            mIsBusy = false;
            return;
        }
        if(doUpAnimation)
        {
            GUIChopShopEventManager.Get.OnLiftAnimationIsStarted(EventArgs.Empty);
        }
        else if (mActiveBotType != BotType.Undefined)
        {
            // Without a lift animation the new bot takes the old one's place on the same lift, so
            // the old model is hidden first.
            mActiveConfig.gameObject.SetActive(false);
        }
        List<PooledBotvConfig> configs;
        bool fetched = mBotVisualConfigs.TryGetValue(desiredType, out configs);
        BotVisualsConfig configToActive = null;
        // If the type has no pool entry nothing is configured, and mActiveConfig and
        // mActiveBotType keep their previous values.
        if(fetched)
        {			
            int indexOfConfig;
            ChopShopLift FetchedTargetLift = null;
            if (!doUpAnimation)
            {
                // No animation: use the slot belonging to the lift that is already visible.
                indexOfConfig = mActiveLift;
                FetchedTargetLift = FetchActiveLift();
            }
            else
            {            
                // Animated: the bot goes into the hidden lift's slot, after every type's model in
                // that slot is hidden so only one bot rides up.
                indexOfConfig = mHiddenLift;
                FetchedTargetLift = FetchHiddenLift();
                DeactivateAllBotModelsInLift(indexOfConfig); 
            }            
			configToActive = configs[indexOfConfig].BotvConfig;
            configToActive.ConfigureBot(botConfigInfo);
            // Reparenting moves the pooled bot under the target lift; its position and rotation
            // are then reset relative to that lift, turned by LocalRotationOf3DObjects degrees
            // about the up axis.
            configToActive.transform.parent = FetchedTargetLift.transform;
            configToActive.transform.localPosition = this.LocalPosOf3DBots;
            configToActive.transform.localRotation = Quaternion.identity; 
            configToActive.transform.Rotate(Vector3.up, this.LocalRotationOf3DObjects);                        
            configToActive.gameObject.SetActive(true);

            if(GUILoadOutSectionHandler.Get != null)
            {                
                string idle = "idle";
                configToActive.animation.Play(idle);
            }
			mActiveConfig = configToActive;
            mActiveBotType = desiredType;
		}				
        if(doUpAnimation)
        {
            ChopShopSFXHandler.Get.PlayIndexedAudioClip(ChopShopSFXHandler.ChopShopSoundIds.Lift);
            // Both lift coroutines start in the same frame: the hidden lift rises from the
            // basement while the visible lift plays its up-from-current clip.
            StartCoroutine(FetchHiddenLift().PlayLiftUpFromBasement());
            StartCoroutine(FetchActiveLift().PlayLiftUpFromGround());
        }
        else
        {
            // Nothing to wait for without the lift animation, so the busy flag clears at once,
            // even when no pool entry was found.
            mIsBusy = false;
        }
    }

	
    /// <summary>
    /// Hides the pooled bot at index liftId for every bot type; each list has two entries from
    /// LoadBots, so liftId must be 0 or 1.
    /// </summary>
    private void DeactivateAllBotModelsInLift( int liftId ) 
    { 
        foreach(var pair in mBotVisualConfigs)
        { 
            PooledBotvConfig botConfig = pair.Value[liftId];
	       botConfig.BotvConfig.gameObject.SetActive(false);
        }		
    }
    
    public void PlayBotVocal()
    {
        CodeWalkerSlot slot = GUIChopShopBotSlotHandler.Get.SelectedSideTab;
        ChopShopSFXHandler.Get.PlayBotVoiceSFX(slot); 
    }	
    
	/// <summary>
	/// unlocks a part in the active bot visual config
	/// </summary>
	/// <param name='objectName'>
	/// object name to unlock
	/// </param>
	/// <param name='btConf'>
	/// bot config to update
	/// </param>
	public void ActiveSinglePart(string objectName, ref BotConfig btConf)
	{	
        // An empty name is ignored; a null name throws at Equals.
        if (!objectName.Equals(string.Empty))
		{
			mActiveConfig.SwitchOn(objectName, ref btConf);			
		}	
	}
	
    public void ChangeSkin(string skinPurchaseId)
    { 
		if(!skinPurchaseId.Equals(string.Empty))
		{ 
			mActiveConfig.ConfigureColor(skinPurchaseId, true);				
		}
    }
	
	public IEnumerator OnSceneUnload()
	{
        // Returns every pooled bot to BotPool under the same type and pool id it was taken with,
        // then frees skin memory; all of this runs before the first yield, within one frame.
        foreach (var pair in mBotVisualConfigs)
        {
            foreach(PooledBotvConfig pooledBtConfig in pair.Value)
            {
                string poolId = pooledBtConfig.PoolId;
                BotPool.Get.ReleaseBot(pair.Key, poolId );
            }
        }
        BotSkinManager.Get.UnloadAndFreeMemory();
		yield return true;
	}

    public void SetActiveLift(int liftId)
    {
        this.mActiveLift = liftId;
        // The hidden lift is always the other one: 0 makes 1 hidden, and any other id makes 0
        // hidden.
        this.mHiddenLift = liftId == 0 ? 1 : 0;
        this.mCurrentActiveLift = this.Lifts[this.mActiveLift];
        this.mIsBusy = false;
        GUIChopShopEventManager.Get.OnLiftAnimationIsFinished(EventArgs.Empty);
    }

    private ChopShopLift FetchActiveLift()
    {
        return this.Lifts[mActiveLift];
    }
    private ChopShopLift FetchHiddenLift()
    {
        return Lifts[mHiddenLift];
    }
    
    void HandleChangeLoadOutTabType(object sender, ChangeLoadOutTabEventArgs e)
    {
        // No animation change when the tab did not actually change.
        if (e.cPreviousTab == e.cNextTabType)
        {
            return;
        }
        // Animations matter only when leaving or entering a Melee or Ranged tab; switching between
        // other tabs leaves the bot as it is.
        if( e.cPreviousTab == GUILoadOutSectionHandler.SelectedLoadOutType.Melee ||
            e.cPreviousTab == GUILoadOutSectionHandler.SelectedLoadOutType.Ranged ||
            e.cNextTabType == GUILoadOutSectionHandler.SelectedLoadOutType.Ranged ||
            e.cNextTabType == GUILoadOutSectionHandler.SelectedLoadOutType.Melee)
        {
            PlayAnims(e);
        }
    }
    
    void PlayAnims(ChangeLoadOutTabEventArgs e)
    {
        // Entering a weapon pose cuts in at once unless an exit clip was just queued, in which
        // case it waits for that exit to complete.
        QueueMode lasQueueMode = QueueMode.PlayNow;
        if (e.cPreviousTab == GUILoadOutSectionHandler.SelectedLoadOutType.Melee)
        {
            lasQueueMode = QueueMode.CompleteOthers;
            string exitFromMelee = UIChopShopDataManager.Get.RigsWeaponShowOffAnimations.MeleeToIdle;
                                    
            mActiveConfig.animation.CrossFadeQueued(exitFromMelee, 0.3f, QueueMode.PlayNow);
        }
        else if (e.cPreviousTab == GUILoadOutSectionHandler.SelectedLoadOutType.Ranged)
        {
            lasQueueMode = QueueMode.CompleteOthers;
            string exitFromRange = UIChopShopDataManager.Get.RigsWeaponShowOffAnimations.RangeToIdle;            
            mActiveConfig.animation.CrossFadeQueued (exitFromRange, 0.3f, QueueMode.PlayNow);
        }
        // Example, Melee to Ranged: MeleeToIdle cross-fades at once, IdleToRange is queued to
        // start after it completes, then the RangeAnim loop is queued after that.
        if (e.cNextTabType == GUILoadOutSectionHandler.SelectedLoadOutType.Melee)
        { 
            string goToMelee = UIChopShopDataManager.Get.RigsWeaponShowOffAnimations.IdleToMelee;                        			            
            this.mActiveConfig.animation.CrossFadeQueued(goToMelee, 0.3f,  lasQueueMode);
            string loop = UIChopShopDataManager.Get.RigsWeaponShowOffAnimations.MeleeAnim;   
            this.mActiveConfig.animation.PlayQueued(loop, QueueMode.CompleteOthers); 
        } 
        else if (e.cNextTabType == GUILoadOutSectionHandler.SelectedLoadOutType.Ranged)
        {             
            string goToRange = UIChopShopDataManager.Get.RigsWeaponShowOffAnimations.IdleToRange;                        			            
            this.mActiveConfig.animation.CrossFadeQueued(goToRange, 0.3f, lasQueueMode);

            string loop = UIChopShopDataManager.Get.RigsWeaponShowOffAnimations.RangeAnim;   
            this.mActiveConfig.animation.PlayQueued(loop, QueueMode.CompleteOthers);  
        }
        else
        {
            // Leaving a weapon tab for a non-weapon tab: the idle clip is queued after the exit
            // clip.
            string idle = UIChopShopDataManager.Get.RigsWeaponShowOffAnimations.Idle;            			            
            this.mActiveConfig.animation.PlayQueued(idle, QueueMode.CompleteOthers);
        }
    }

    
    
    
    /// <summary>
    /// Coroutine form of the tab switch that plays the exit clip, waits for it to stop, plays the
    /// enter clip, waits again and then starts the loop clip, logging each step with its run
    /// number.
    /// </summary>
    private IEnumerator EnuHandleSwitchLoadOutTypeTabs(ChangeLoadOutTabEventArgs e)
    {
        int id = idS++;
        GUILoadOutSectionHandler.SelectedLoadOutType nextTab = e.cNextTabType;
        

        Debug.Log(" --- "+ e.cPreviousTab + " ---> " + nextTab + " ID " + id );


        bool needTransition = false;
        string animationToPlay = string.Empty;
        if (e.cPreviousTab == GUILoadOutSectionHandler.SelectedLoadOutType.Melee)
        {
            Debug.Log("Play melee to idle " + id);
            needTransition = true;
            animationToPlay = UIChopShopDataManager.Get.RigsWeaponShowOffAnimations.MeleeToIdle;
        }
        else if (e.cPreviousTab == GUILoadOutSectionHandler.SelectedLoadOutType.Ranged)
        {
            Debug.Log("Play ranged to idle " + id);
            needTransition = true;
            animationToPlay = UIChopShopDataManager.Get.RigsWeaponShowOffAnimations.RangeToIdle;
        }
        if (needTransition)
        {
            mActiveConfig.animation.CrossFade(animationToPlay, .2f);
            // Polls at the end of each frame until no clip is playing, so the enter clip starts
            // only after the exit clip has stopped.
            do
            {
                yield return new WaitForEndOfFrame();
            }
            while (mActiveConfig.animation.isPlaying);
        }
        
        bool needTransition2 = false;
        animationToPlay = string.Empty;
        string endAnimation = string.Empty;
        if (nextTab == GUILoadOutSectionHandler.SelectedLoadOutType.Melee)
        { 
            Debug.Log("Play Idle to Melee Anim " + id);
            needTransition2 = true;
            animationToPlay = UIChopShopDataManager.Get.RigsWeaponShowOffAnimations.IdleToMelee;
            endAnimation = UIChopShopDataManager.Get.RigsWeaponShowOffAnimations.MeleeAnim;
        }
        else if(nextTab == GUILoadOutSectionHandler.SelectedLoadOutType.Ranged)
        {
            Debug.Log("Play Idle to range Anim " + id);
            needTransition2 = true;
            animationToPlay = UIChopShopDataManager.Get.RigsWeaponShowOffAnimations.IdleToRange;
            endAnimation = UIChopShopDataManager.Get.RigsWeaponShowOffAnimations.RangeAnim;
        }
        if(needTransition2)
        {
            Debug.Log(" Will play " + animationToPlay);
            mActiveConfig.animation.CrossFade(animationToPlay, .2f);
            do
            {
                yield return new WaitForEndOfFrame();
            }
            while (mActiveConfig.animation.isPlaying);
            // The loop clip starts only once the enter transition has fully stopped.
            mActiveConfig.animation.Play(endAnimation);   
            
        }
        yield return true;
    }

    void HandleChangeCodeWalkerSlot(object sender, ChangeCodeWalkerEventArgs e)
    {
        // With no lights assigned there is nothing to toggle.
        if(BotEffectingLigts.Length == 0)
        { 
            return; 
        }
        if(!e.IsNextSlotUnlocked)
        { 
            foreach(Light l in BotEffectingLigts)
            {
                l.enabled = false; 
            } 
        }
        else
        {
            // Only the first light is checked: if it is already on, all of them are taken to be on
            // and the loop is skipped.
            if( BotEffectingLigts[0].light.enabled) { return; } 
            foreach(Light l in BotEffectingLigts)
            { 
                l.enabled = true; 
            }
        } 
    }
    
    IEnumerator LoadBots()
    { 
        // Waits one frame at a time until PlayerManager reports a player; only then are the bots
        // built.
        while(!PlayerManager.Get.HavePlayer())
        { 
            yield return new WaitForEndOfFrame(); 
        }
        mBotVisualConfigs = new Dictionary<BotType, List<PooledBotvConfig>>();

        // Every BotType except Undefined gets a pool.
        foreach (BotType botType in System.Enum.GetValues(typeof(BotType)))
        {
            if (botType == BotType.Undefined)
            {
                continue;
            }
            List<PooledBotvConfig> pool = new List<PooledBotvConfig>();
            // Two bots per type, one per lift; co becomes both the pool id suffix and the lift
            // slot index.
            for (int co = 0; co < 2; co++)
            { 
                string  poolId= cPoolIdPreText+ botType.ToString() + "_" + co.ToString();
                

                GameObject gmTmp = BotPool.Get.GetDefaultBot(botType, poolId );
                // Parked under BotRoot and hidden until ActivateBotConfig moves one onto a lift.
                gmTmp.transform.parent = this.BotRoot.transform;
			    gmTmp.transform.localPosition = LocalPosOf3DBots;
			    gmTmp.transform.Rotate(Vector3.up, LocalRotationOf3DObjects);

                BotVisualsConfig vCon = gmTmp.GetComponent<BotVisualsConfig>(); 
			    PooledBotvConfig tmpPvConfig = new PooledBotvConfig(vCon, poolId);
				
				//* the scripts below are needed for gameplay only.
				//* turn them off to prevent exceptions since we will never use them in chop shop
			    ((InspectableEntity)gmTmp.GetComponent(typeof(InspectableEntity))).enabled = false;
				((BotSoundHandler)gmTmp.GetComponent(typeof(BotSoundHandler))).enabled = false;
					
			    pool.Add(tmpPvConfig);
                vCon.gameObject.SetActive(false);
            }
            mBotVisualConfigs.Add(botType, pool); 
        } 
        yield return true;
    }     
}

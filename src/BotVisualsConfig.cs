/*
 * Builds a name-to-Transform index of the bot's mesh hierarchy once, then drives the bot's look by
 * keeping exactly one mesh child active under each body-part slot node. InitBot must run before
 * anything else; Awake and ConfigureBot both run it if it has not yet run. ConfigureBot hides
 * every slot, destroys any attached weapons, switches on each name from the loadout and then
 * applies a skin through BotSkinManager. Weapons are prefab instances parented under the left
 * weapon arm or the lower right arm. FetchBotLoadOutConfigs reads the active children back into a
 * BotLoadOutConfigs, so the visuals and that data stay in step.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// List all the pieces of armours we can currently have.
/// </summary>
public class BotVisualsConfig : CalletorBehaviour
{
    /// <summary>
    /// Names of slot nodes in the model hierarchy. Each slot's children are the interchangeable
    /// meshes for that part. Feet, the left weapon arm and the model root each come in a heavy and
    /// a regular variant, and only one of each pair is expected to exist.
    /// </summary>
    private const string sTorsos = "torsos";
    private const string sHead = "heads";
    private const string sUpperRightArm = "upper_arms_r";
    private const string sUpperLeftArm = "upper_arms_l";
    private const string sShoulderArmourLeft = "shoulder_armour_l";
    private const string sShoulderArmourRight = "shoulder_armour_r";
    private const string sPelvis = "pelvis";
    private const string sUpperLegRight = "upper_legs_r";
    private const string sUpperLegLeft = "upper_legs_l";
    private const string sLowerLegRight = "lower_legs_r";
    private const string sLowerLegLeft = "lower_legs_l";
    private const string sFootRightHeavy = "heavy_bot_r_foot";
    private const string sFootRight = "bot_r_foot";
    private const string sFootLeftHeavy = "heavy_bot_l_foot";
    private const string sFootLeft = "bot_l_foot";
    private const string sLowerRightArm = "lower_arms_r";
    private const string sWeaponLeftArmHeavy = "heavy_bot_l_forearm";
    private const string sWeaponLeftArm = "bot_l_forearm";
    private const string sModelRootHeavy = "heavy_bot_root";
    private const string sModelRoot = "bot_root";
    private UnityEngine.GameObject mCurrentMeshSelected;
    private UnityEngine.GameObject mPreviousMeshSelected;
    private UnityEngine.Transform mRootHead;
    private UnityEngine.Transform mRootTorso;
    private UnityEngine.Transform mRootUpperRightArm;
    private UnityEngine.Transform mRootUpperLeftArm;
    private UnityEngine.Transform mRootLowerRightArm;
    private UnityEngine.Transform mRootArmLeftWeapon;

    private UnityEngine.Transform mShoulderArmourLeft;
    private UnityEngine.Transform mShoulderArmourRight;
    private UnityEngine.Transform mPelvis;
    private UnityEngine.Transform mUpperLegRight;
    private UnityEngine.Transform mUpperLegLeft;
    private UnityEngine.Transform mLowerLegRight;
    private UnityEngine.Transform mLowerLegLeft;
    private UnityEngine.Transform mFootRight;
    private UnityEngine.Transform mFootLeft;
    /// <summary>
    /// Record which of the regular or heavy key was found for each foot and the left weapon arm
    /// during InitBot. Every later lookup in mMainNodesDictonery must use these keys rather than
    /// the constants.
    /// </summary>
    private string mFootRightCurrent = null;
    private string mFootLeftCurrent = null;
    private string mWeaponLeftArmCurrent = null;

    /// <summary>
    /// Save all the nodeis and find them using the gameobject name in the hierarchy.
    /// </summary>
    private Dictionary<string, UnityEngine.Transform> mNodeDictonary;
    /// <summary>
    /// Sanity third party NGUI widgets may interfare with our gameobject structure
    /// </summary>
    private Dictionary<string, UnityEngine.Transform> mMainNodesDictonery;

    /// <summary>
    /// Guards InitBot so the node maps are built once. A second run would throw on the duplicate
    /// keys passed to Dictionary.Add.
    /// </summary>
    private bool mIsInit = false;
    private BotColorManager.ColorSet mColorConfig;


    /// <summary>
    /// What skin we have
    /// </summary>
    private string mSkinId;

    /// <summary>
    /// The mesh root
    /// </summary>
    private UnityEngine.GameObject mMeshRoot;


    /// <summary>
    /// Store the weapon for easy access, at the moment we will store both.
    /// </summary>
    private UnityEngine.GameObject mWeponAttachedLeft = null;
    private UnityEngine.GameObject mWeponAttachedRight = null;
    /// <summary>
    /// Read-only views of the attached weapon instances. Either can be null, or can refer to an
    /// object that has since been destroyed.
    /// </summary>
    public UnityEngine.GameObject WeponAttachedRight
    {
        get { return mWeponAttachedRight; }
    }

    public UnityEngine.GameObject WeponAttachedLeft
    {
        get { return mWeponAttachedLeft; }
    }

    /// <summary>
    /// The root hierarchy for the character
    /// </summary>
    public UnityEngine.GameObject MeshRoot
    {
        get
        {
            return mMeshRoot;
        }
    }

    public BotColorManager.ColorSet ColorConfig
    {
        get
        {
            return mColorConfig;
        }
    }

    public string SkinId
    {
        get
        {
            return mSkinId;
        }
    }

    /// <summary>
    /// Builds the node maps as early as possible so that ConfigureBot and SwitchOn called from
    /// other components find them ready.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        if (!mIsInit)
        {
            InitBot();
        }
    }

    void OnEnable()
    {
        if (UnityEngine.Camera.main != null)
        {
        }

        if (GUIChopShopEventManager.Get == null)
        {
            return;
        }
        // Subscribes on enable and unsubscribes in OnDisable, so a disabled bot gets no chop shop
        // selection events. Both return early when the event manager does not exist.
        GUIChopShopEventManager.Get.SelectItem += this.HandleGUIChopShopEventManagerGetSelectItem;
    }

    void OnDisable()
    {
        if (GUIChopShopEventManager.Get == null)
        {
            return;
        }
        GUIChopShopEventManager.Get.SelectItem -= this.HandleGUIChopShopEventManagerGetSelectItem;
    }

    void HandleGUIChopShopEventManagerGetSelectItem(object sender, PreviewItemToCodeWalkerEventArgs e)
    {
    }

    void Update() { }

    void UpdateBotHighlight(PreviewItemToCodeWalkerEventArgs e)
    {
    }

    /// <summary>
    /// Inits the bot, this should only happen once.
    /// </summary>
    private void InitBot()
    {

        // The heavy root is tried first and the regular root second. One of the two must be a
        // direct child, or the next line throws a NullReferenceException.
        UnityEngine.Transform rootMesh = base.gameObject.transform.FindChild(sModelRootHeavy);
        if (rootMesh == null)
        {
            rootMesh = base.gameObject.transform.FindChild(sModelRoot);
        }

        mMeshRoot = rootMesh.gameObject;
        // Passing true includes inactive children, which matters because most alternative meshes
        // are switched off. The result also contains the root itself, whose parent is this
        // GameObject, so child.parent below is never null.
        UnityEngine.Transform[] transforms = mMeshRoot.GetComponentsInChildren<UnityEngine.Transform>(true);

        // Keys are GameObject names, so every name under the mesh root must be unique, apart from
        // the skipped nodes. Dictionary.Add throws on a duplicate name.
        mNodeDictonary = new Dictionary<string, UnityEngine.Transform>(transforms.Length);

        // The damage sparks node and its direct children are left out of the map. Deeper
        // descendants of that node are still added.
        foreach (UnityEngine.Transform child in transforms)
        {
            // we need to skip the sparks because they might interfare with the body parts
            if (child.parent.name.Equals("Effect_Damage_sparks") || child.name.Equals("Effect_Damage_sparks"))
            {
                continue;
            }
            // SBR-756: visual bot: weapon gets stuck in the arm
            if (!child.name.Equals("BarrelSpawnPoint"))
            {
                // Every BarrelSpawnPoint is left out, so any number of these nodes can exist
                // without a duplicate-key failure. They also never become selectable body parts.
                mNodeDictonary.Add(child.name, child);
            }
        }

        // Holds only the slot nodes, keyed by slot name. ResetBot and FetchBotLoadOutConfigs
        // iterate or index this map rather than the full one.
        mMainNodesDictonery = new Dictionary<string, UnityEngine.Transform>();

        // The indexer throws KeyNotFoundException when a required slot is missing, so every one of
        // these twelve slots must exist under the mesh root.
        mRootHead = mNodeDictonary[sHead];
        mMainNodesDictonery.Add(sHead, mRootHead);
        mRootTorso = mNodeDictonary[sTorsos];
        mMainNodesDictonery.Add(sTorsos, mRootTorso);
        mRootLowerRightArm = mNodeDictonary[sLowerRightArm];
        mMainNodesDictonery.Add(sLowerRightArm, mRootLowerRightArm);
        mRootUpperRightArm = mNodeDictonary[sUpperRightArm];
        mMainNodesDictonery.Add(sUpperRightArm, mRootUpperRightArm);
        mRootUpperLeftArm = mNodeDictonary[sUpperLeftArm];
        mMainNodesDictonery.Add(sUpperLeftArm, mRootUpperLeftArm);
        mShoulderArmourLeft = mNodeDictonary[sShoulderArmourLeft];
        mMainNodesDictonery.Add(sShoulderArmourLeft, mShoulderArmourLeft);
        mShoulderArmourRight = mNodeDictonary[sShoulderArmourRight];
        mMainNodesDictonery.Add(sShoulderArmourRight, mShoulderArmourRight);
        mPelvis = mNodeDictonary[sPelvis];
        mMainNodesDictonery.Add(sPelvis, mPelvis);
        mUpperLegRight = mNodeDictonary[sUpperLegRight];
        mMainNodesDictonery.Add(sUpperLegRight, mUpperLegRight);
        mUpperLegLeft = mNodeDictonary[sUpperLegLeft];
        mMainNodesDictonery.Add(sUpperLegLeft, mUpperLegLeft);
        mLowerLegRight = mNodeDictonary[sLowerLegRight];
        mMainNodesDictonery.Add(sLowerLegRight, mLowerLegRight);
        mLowerLegLeft = mNodeDictonary[sLowerLegLeft];
        mMainNodesDictonery.Add(sLowerLegLeft, mLowerLegLeft);

        // The regular foot is tried first and the heavy one second. If the regular name is
        // missing, the heavy key is recorded even if the heavy lookup also fails, which leaves
        // mFootRight null with that key.
        bool b = mNodeDictonary.TryGetValue(sFootRight, out mFootRight);
        if (!b)
        {
            mNodeDictonary.TryGetValue(sFootRightHeavy, out mFootRight);
            mFootRightCurrent = sFootRightHeavy;
        }
        else
        {
            mFootRightCurrent = sFootRight;
        }
        // Stores the foot under whichever name was found, which is why mFootRightCurrent, not
        // sFootRight, must be used to read it back.
        mMainNodesDictonery.Add(mFootRightCurrent, mFootRight);

        b = mNodeDictonary.TryGetValue(sFootLeft, out mFootLeft);
        if (!b)
        {
            mNodeDictonary.TryGetValue(sFootLeftHeavy, out mFootLeft);
            mFootLeftCurrent = sFootLeftHeavy;
        }
        else
        {
            mFootLeftCurrent = sFootLeft;
        }
        mMainNodesDictonery.Add(mFootLeftCurrent, mFootLeft);

        // The same regular-then-heavy fallback picks the left weapon arm slot. Left-hand weapons,
        // the dummy range weapon and the default indicator are all parented under this slot.
        b = mNodeDictonary.TryGetValue(sWeaponLeftArm, out mRootArmLeftWeapon);
        if (!b)
        {
            mNodeDictonary.TryGetValue(sWeaponLeftArmHeavy, out mRootArmLeftWeapon);
            mWeaponLeftArmCurrent = sWeaponLeftArmHeavy;
        }
        else
        {
            mWeaponLeftArmCurrent = sWeaponLeftArm;
        }
        mMainNodesDictonery.Add(mWeaponLeftArmCurrent, mRootArmLeftWeapon);

        // Set only after every slot resolved. An exception above leaves mIsInit false, so the next
        // Awake or ConfigureBot retries from scratch.
        mIsInit = true;
    }

    /// <summary>
    /// Deactivates the head eye beams. we should use this in left / right horizontal movements only. NOT VERTICAL
    /// </summary>
    /// <param name="gameObjectName">Game object name.</param>
    private void DeactivateHeadEyeBeams(string gameObjectName)
    {
        UnityEngine.Transform child;
        bool b = mNodeDictonary.TryGetValue(gameObjectName, out child);
        // Acts only when the named node sits directly under the head slot, and then hides all of
        // that node's children. The name must be in the node map, because a miss leaves child null
        // and this line throws.
        if (!child.parent.name.Equals(sHead))
        {
            return;
        }
        UnityEngine.Transform transform = child;
        if (transform != null)
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                UnityEngine.Transform t = transform.GetChild(i);
                if (t == null) continue;
                t.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Switchs the on. Node is the child name. 
    /// </summary>
    /// <param name="objectName">Name of the node. This has to be the same as the gameobject name in the scene graph</param>
    public void SwitchOn(string objectName, ref BotConfig bConfig)
    {
        UnityEngine.Transform child;
        bool b = mNodeDictonary.TryGetValue(objectName, out child);

        // A name found in the node map is a body-part mesh. Anything else is tried as a weapon
        // prefab name, then as one of the two special weapon identifiers.
        if (b && child != null)
        {
            // Dispatch is on the slot the mesh lives under, not on the name itself. For that
            // reason a mesh can be placed under a slot and picked up here without any code change.
            switch (child.parent.name)
            {
                // The right-hand weapon is a child of this same slot, so ActivateLeafNode hides it
                // with the other siblings. Only the reference is dropped here.
                case sLowerRightArm:
                    ActivateLeafNode(child.parent, child);
                    bConfig.TheBotLoadOutConfigs.LowerRightArm = objectName;
                    mWeponAttachedRight = null;
                    break;
                case sTorsos:
                    bConfig.TheBotLoadOutConfigs.Torso = objectName;
                    ActivateLeafNode(child.parent, child);
                    break;
                case sHead:
                    bConfig.TheBotLoadOutConfigs.Head = objectName;
                    ActivateLeafNode(child.parent, child);
                    break;
                case sPelvis:
                    ActivateLeafNode(child.parent, child);
                    bConfig.TheBotLoadOutConfigs.Pelvis = objectName;
                    break;
                case sUpperRightArm:
                case sUpperLeftArm:
                    // Paired limbs are always switched together. The prefix is the first 13
                    // characters, so for "upper_arm_01_l" it is "upper_arm_01_", and the two sides
                    // become "upper_arm_01_r" and "upper_arm_01_l". A name shorter than 13
                    // characters throws ArgumentOutOfRangeException, and both sides must exist as
                    // direct children of their slots.
                    string objectNamePrefix = objectName.Substring(0, 13);
                    ActivateLeafNode(mRootUpperRightArm, objectNamePrefix + "r");
                    ActivateLeafNode(mRootUpperLeftArm, objectNamePrefix + "l");
                    bConfig.TheBotLoadOutConfigs.UpperLeftArm = objectNamePrefix + "l";
                    bConfig.TheBotLoadOutConfigs.UpperRightArm = objectNamePrefix + "r";
                    break;
                case sShoulderArmourLeft:
                case sShoulderArmourRight:
                    // Shoulder armour names use a 19-character prefix. For example,
                    // "shoulder_armour_01_r" gives "shoulder_armour_01_", which is then completed
                    // with "r" and "l" for the two slots.
                    string assetName2 = objectName.Substring(0, 19);
                    ActivateLeafNode(mShoulderArmourRight, assetName2 + "r");
                    ActivateLeafNode(mShoulderArmourLeft, assetName2 + "l");
                    bConfig.TheBotLoadOutConfigs.ShoulderArmourLeft = assetName2 + "l";
                    bConfig.TheBotLoadOutConfigs.ShoulderArmourRight = assetName2 + "r";
                    break;
                case sUpperLegRight:
                case sUpperLegLeft:

                    // Same 13-character rule as the upper arms. For example, "upper_leg_01_r"
                    // gives "upper_leg_01_", and then both legs are switched and recorded.
                    string assetName3 = objectName.Substring(0, 13);
                    ActivateLeafNode(mUpperLegRight, assetName3 + "r");
                    ActivateLeafNode(mUpperLegLeft, assetName3 + "l");
                    bConfig.TheBotLoadOutConfigs.UpperLegLeft = assetName3 + "l";
                    bConfig.TheBotLoadOutConfigs.UpperLegRight = assetName3 + "r";
                    break;
                case sLowerLegRight:
                case sLowerLegLeft:
                    string assetName4 = objectName.Substring(0, 13);
                    ActivateLeafNode(mLowerLegRight, assetName4 + "r");
                    ActivateLeafNode(mLowerLegLeft, assetName4 + "l");
                    bConfig.TheBotLoadOutConfigs.LowerLegLeft = assetName4 + "l";
                    bConfig.TheBotLoadOutConfigs.LowerLegRight = assetName4 + "r";
                    break;
                case sFootRightHeavy:
                case sFootRight:
                case sFootLeftHeavy:
                case sFootLeft:
                    // Feet use an 8-character prefix. For example, "foot_01_l" gives "foot_01_",
                    // which becomes "foot_01_r" and "foot_01_l" under whichever foot slots InitBot
                    // found, heavy or regular.
                    string assetName7 = objectName.Substring(0, 8);
                    ActivateLeafNode(mFootRight, assetName7 + "r");
                    ActivateLeafNode(mFootLeft, assetName7 + "l");
                    bConfig.TheBotLoadOutConfigs.FootLeft = assetName7 + "l";
                    bConfig.TheBotLoadOutConfigs.FootRight = assetName7 + "r";
                    break;
                default:
                    break;
            }
        }
        else
        {
            // A weapon is only reached when its name is not also a node in the map, since a
            // matching node would be handled by the switch above instead.
            bool isWeapon = PurchaseManager.Get.IsWeaponPrefabName(objectName);
            if (isWeapon)
            {
                WeaponMetaData wmd = PurchaseManager.Get.FindWeaponByPrefabName(objectName);
                // Left-hand weapons go on the left weapon arm; every other one is treated as a
                // right-hand weapon that takes over the lower right arm slot in the loadout.
                if (wmd.AttachedTo == WeaponMetaData.WeaponAttached.LeftHand)
                {
                    // The gameplay Weapon and the loadout entry are set before the visual instance
                    // is created. A right-hand weapon is written into the LowerRightArm entry,
                    // replacing any arm mesh name there.
                    Weapon w = WeaponManager.CreateWeapon(wmd);
                    bConfig.WeaponAttached = w;
                    bConfig.TheBotLoadOutConfigs.WeaponLeftArm = objectName;
                }
                else
                {
                    Weapon w = WeaponManager.CreateWeapon(wmd);
                    bConfig.WeaponAttachedRightHand = w;
                    bConfig.TheBotLoadOutConfigs.LowerRightArm = objectName;
                }

                // Creates the visual instance and decides which hand to use, again from the weapon
                // metadata.
                ActiveWeapon(objectName);
            }
            else
            {
                // The two special identifiers attach their prefab under the left weapon arm
                // without touching bConfig.
                if (objectName.Equals(WeaponManager.DummyRangeWeapon))
                {
                    ActivateDummyRangeWeapon();
                    return;
                }
                else if (objectName.Equals(WeaponManager.DefaultIdentifierWeapon))
                {
                    ActivateDefaultIndicator();
                }
                else
                {
                    // Unknown names are only logged, and the bot and bConfig are left unchanged.
                    UnityEngine.Debug.LogError("body part type is unidentified. ==  " + objectName.ToString());
                }
            }
        }
    }    
    
    /// <summary>
    /// Switchs on. HM...
    /// </summary>
    /// <param name="objectName"> the object name should be exact name of the body part. </param>
    public void SwitchOn(string objectName)
    {
        // Applies a name to the visuals only, without writing a loadout. ConfigureBot uses this
        // overload to replay a saved loadout.
        UnityEngine.Transform child;
        bool b = mNodeDictonary.TryGetValue(objectName, out child);

        if (b && child != null)
        {
            switch (child.parent.name)
            {
                // Meshes found under the left weapon arm are ignored, since that slot is filled
                // only by weapon instances through ActiveWeapon.
                case sWeaponLeftArm:
                case sWeaponLeftArmHeavy:
                    break;
                // As in the other overload, the attached right weapon is a sibling here and is
                // hidden along with the rest.
                case sLowerRightArm:
                    ActivateLeafNode(child.parent, child);
                    mWeponAttachedRight = null;
                    break;
                case sTorsos:
                case sHead:
                case sPelvis:
                    ActivateLeafNode(child.parent, child);
                    break;
                case sUpperRightArm:
                case sUpperLeftArm:
                    string assetName1 = objectName.Substring(0, 13);
                    ActivateLeafNode(mRootUpperRightArm, assetName1 + "r");
                    ActivateLeafNode(mRootUpperLeftArm, assetName1 + "l");
                    break;
                case sShoulderArmourLeft:
                case sShoulderArmourRight:
                    string assetName2 = objectName.Substring(0, 19);
                    ActivateLeafNode(mShoulderArmourRight, assetName2 + "r");
                    ActivateLeafNode(mShoulderArmourLeft, assetName2 + "l");
                    break;
                case sUpperLegRight:
                case sUpperLegLeft:
                    string assetName3 = objectName.Substring(0, 13);
                    ActivateLeafNode(mUpperLegRight, assetName3 + "r");
                    ActivateLeafNode(mUpperLegLeft, assetName3 + "l");
                    break;
                case sLowerLegRight:
                case sLowerLegLeft:
                    string assetName4 = objectName.Substring(0, 13);
                    ActivateLeafNode(mLowerLegRight, assetName4 + "r");
                    ActivateLeafNode(mLowerLegLeft, assetName4 + "l");
                    break;
                case sFootRightHeavy:
                case sFootRight:
                case sFootLeftHeavy:
                case sFootLeft:
                    string assetName7 = objectName.Substring(0, 8);
                    ActivateLeafNode(mFootRight, assetName7 + "r");
                    ActivateLeafNode(mFootLeft, assetName7 + "l");
                    break;
                default:
                    break;
            }
        }
        else
        {
            // Unlike the overload taking BotConfig, no Weapon object is created here; only the
            // visual prefab is attached.
            bool isWeapon = PurchaseManager.Get.IsWeaponPrefabName(objectName);
            if (isWeapon)
            {
                ActiveWeapon(objectName);
            }
            else
            {
                if (objectName.Equals(WeaponManager.DummyRangeWeapon))
                {
                    ActivateDummyRangeWeapon();
                    return;
                }
                else if (objectName.Equals(WeaponManager.DefaultIdentifierWeapon))
                {
                    ActivateDefaultIndicator();
                }
                else
                {
                    UnityEngine.Debug.LogError("body part type is unidentified. ==  " + objectName.ToString());
                }
            }
        }
    }

    /// <summary>
    /// Returns null when no pelvis slot was registered, because TryGetValue leaves the out value at
    /// its default.
    /// </summary>
    public UnityEngine.Transform FetchPelvis()
    {
        UnityEngine.Transform pelvis;
        mMainNodesDictonery.TryGetValue(sPelvis, out pelvis);
        return pelvis;
    }

    /// <summary>
    /// For testing only..
    /// </summary>
    private void TestMethods()
    {
        // to test to make sure the visual and reality matches up
        BotConfig botConfig = new BotConfig();
        botConfig.TheBotLoadOutConfigs = new BotLoadOutConfigs();
        botConfig.TheBotLoadOutConfigs.Head = "head_01";
        botConfig.TheBotLoadOutConfigs.WeaponLeftArm = "chain_blade_l";
        botConfig.TheBotLoadOutConfigs.LowerRightArm = "lower_arm_01_r";
        botConfig.TheBotLoadOutConfigs.Pelvis = "pelvis_01";
        botConfig.TheBotLoadOutConfigs.ShoulderArmourLeft = "shoulder_armour_01_l";
        botConfig.TheBotLoadOutConfigs.ShoulderArmourRight = "shoulder_armour_01_r";
        botConfig.TheBotLoadOutConfigs.Torso = "torso_01";
        botConfig.TheBotLoadOutConfigs.UpperLeftArm = "upper_arm_01_l";
        botConfig.TheBotLoadOutConfigs.UpperRightArm = "upper_arm_01_r";
        botConfig.TheBotLoadOutConfigs.UpperLegLeft = "upper_leg_01_l";
        botConfig.TheBotLoadOutConfigs.UpperLegRight = "upper_leg_01_r";
        botConfig.TheBotLoadOutConfigs.LowerLegLeft = "lower_leg_01_l";
        botConfig.TheBotLoadOutConfigs.LowerLegRight = "lower_leg_01_r";
        botConfig.TheBotLoadOutConfigs.FootLeft = "foot_01_l";
        botConfig.TheBotLoadOutConfigs.FootRight = "foot_01_r";
        
        // Uses a fixed, fully populated loadout so that ConfigureBot can be checked against known
        // part names.
        ConfigureBot(botConfig);
    }


    /// <summary>
    /// Take a config data, matches the bot
    /// </summary>
    /// <param name="config">Config.</param>
    public void ConfigureBot(BotConfig config)
    {
        // Allows ConfigureBot to be called before Awake has run on this component.
        if (!mIsInit)
        {
            InitBot();
        }

        // Every slot child is hidden first, so any part missing from the loadout stays hidden
        // rather than keeping its previous mesh.
        ResetBot();

        // Both weapon instances are destroyed at once, before SwitchOn attaches new ones, so an
        // old weapon is never left next to a new one.
        CleanTheBotForRelease();
       
        List<string> list = config.FetchTheBotLoadOutConfigsList();
        
        foreach (string item in list)
        {
            // Each entry goes through the visuals-only overload. Paired parts appear twice in a
            // loadout, and the second entry simply re-activates the same pair.
            SwitchOn(item);
        }
        
        // The skin is applied last so it covers the meshes and weapons that were just switched on.
        ConfigureColor(config);
    }
    
    public void UnloadCurrentSkin()
    {
        BotSkinManager.Get.UnloadSkin(mSkinId);
    }

    public void ConfigureColor(BotConfig bConfig, bool isDeepColoring = false)
    {
        string id = bConfig.SkinPurchaseId;
        // A missing or empty purchase id falls back to an id converted from the older ColorScheme
        // data. This overload does not unload the previous skin first.
        if (id == null || id.Equals(string.Empty))
        {
            id = BotSkinManager.FactoryConvertOldSkinDataToNew(bConfig.ColorScheme);
        }

        // The id is stored after BotSkinManager has applied it. ActiveWeapon reuses it to recolour
        // a newly attached right-hand weapon.
        BotSkinManager.Get.ConfigureBot(this, id, true);
        mSkinId = id;
    }

    /// <summary>
    /// Owned means the player owns it
    /// </summary>
    /// <param name="skinPurchasedId"></param>
    public void ConfigureColor(string skinPurchasedId, bool isDeepColoring = false)
    {
        if (skinPurchasedId != null && skinPurchasedId.Equals(string.Empty))
        {
        }

        // Releases the skin recorded in mSkinId before the new one is applied, and only then is
        // mSkinId overwritten.
        UnloadCurrentSkin();
        BotSkinManager.Get.ConfigureBot(this, skinPurchasedId, true);
        
        mSkinId = skinPurchasedId;
    }

    /// <summary>
    /// Fetchs the bot load out configs.
    /// We need this for chop shop, at the end of the building process, 
    /// we need to fetch all the visuals and make it back into bot load out configs.
    /// </summary>
    /// <returns>The bot load out configs.</returns>
    public BotLoadOutConfigs FetchBotLoadOutConfigs()
    {
        // Each entry is the name of the single active child of its slot. The feet and left weapon
        // slots are read through the keys InitBot recorded, and WeaponLeftArm comes from the
        // attached left weapon's name through GetActiveLeaf. A slot with no active child yields an
        // empty string.
        BotLoadOutConfigs loadOutConfig = new BotLoadOutConfigs()
        {
            FootLeft = GetActiveLeaf(mMainNodesDictonery[mFootLeftCurrent]),
            FootRight = GetActiveLeaf(mMainNodesDictonery[mFootRightCurrent]),
            Head = GetActiveLeaf(mMainNodesDictonery[sHead]),
            LowerLegLeft = GetActiveLeaf(mMainNodesDictonery[sLowerLegLeft]),
            LowerLegRight = GetActiveLeaf(mMainNodesDictonery[sLowerLegRight]),
            LowerRightArm = GetActiveLeaf(mMainNodesDictonery[sLowerRightArm]),
            Pelvis = GetActiveLeaf(mMainNodesDictonery[sPelvis]),
            ShoulderArmourLeft = GetActiveLeaf(mMainNodesDictonery[sShoulderArmourLeft]),
            ShoulderArmourRight = GetActiveLeaf(mMainNodesDictonery[sShoulderArmourRight]),
            Torso = GetActiveLeaf(mMainNodesDictonery[sTorsos]),
            UpperLeftArm = GetActiveLeaf(mMainNodesDictonery[sUpperLeftArm]),
            UpperLegLeft = GetActiveLeaf(mMainNodesDictonery[sUpperLegLeft]),
            UpperLegRight = GetActiveLeaf(mMainNodesDictonery[sUpperLegRight]),
            UpperRightArm = GetActiveLeaf(mMainNodesDictonery[sUpperRightArm]),
            WeaponLeftArm = GetActiveLeaf(mMainNodesDictonery[mWeaponLeftArmCurrent]),
        };
        return loadOutConfig;
    }

    public void ActivateDefaultIndicator()
    {
        // Instantiates the identifier prefab as the left-hand attachment, placed at the slot's
        // origin with no rotation.
        UnityEngine.GameObject theWeaponObject = WeaponManager.Get.GetPrefabByName(WeaponManager.DefaultIdentifierWeapon);
        mWeponAttachedLeft = UnityEngine.Object.Instantiate(theWeaponObject) as UnityEngine.GameObject;
        // The instance is renamed from the "(Clone)" name Unity gives it, so that GetActiveLeaf
        // reports the plain identifier in the loadout.
        mWeponAttachedLeft.name = WeaponManager.DefaultIdentifierWeapon;
        mWeponAttachedLeft.transform.parent = mMainNodesDictonery[mWeaponLeftArmCurrent];
        mWeponAttachedLeft.transform.localPosition = UnityEngine.Vector3.zero;
        mWeponAttachedLeft.transform.localRotation = UnityEngine.Quaternion.identity;
    }

    public void ActivateDummyRangeWeapon()
    {
        UnityEngine.GameObject theWeaponObject = WeaponManager.Get.GetPrefabByName(WeaponManager.DummyRangeWeapon);
        // Same steps as ActivateDefaultIndicator, but for the dummy range weapon prefab.
        mWeponAttachedLeft = UnityEngine.Object.Instantiate(theWeaponObject) as UnityEngine.GameObject;
        mWeponAttachedLeft.name = WeaponManager.DummyRangeWeapon;
        mWeponAttachedLeft.transform.parent = mMainNodesDictonery[mWeaponLeftArmCurrent];
        mWeponAttachedLeft.transform.localPosition = UnityEngine.Vector3.zero;
        mWeponAttachedLeft.transform.localRotation = UnityEngine.Quaternion.identity;
    }

    /// <summary>
    /// Instantiates the a new weapon. 
    /// </summary>
    /// <returns><c>true</c>, if weapon was active, <c>false</c> otherwise.</returns>
    /// <param name="objectName">Object name.</param>
    private bool ActiveWeapon(string objectName)
    {
        // Both lookups use the prefab name: WeaponManager supplies the prefab and PurchaseManager
        // supplies the hand it belongs to.
        UnityEngine.GameObject theWeaponObject = WeaponManager.Get.GetPrefabByName(objectName);

        WeaponMetaData m = PurchaseManager.Get.FindWeaponByPrefabName(objectName);

        if (m.AttachedTo == WeaponMetaData.WeaponAttached.LeftHand)
        {
            // The old left weapon is destroyed immediately, so that only one instance exists under
            // the slot in the same frame.
            UnityEngine.Object.DestroyImmediate(mWeponAttachedLeft);
            mWeponAttachedLeft = UnityEngine.Object.Instantiate(theWeaponObject) as UnityEngine.GameObject;
            mWeponAttachedLeft.name = objectName;
            mWeponAttachedLeft.transform.parent = mMainNodesDictonery[mWeaponLeftArmCurrent];
            mWeponAttachedLeft.transform.localPosition = UnityEngine.Vector3.zero;
            mWeponAttachedLeft.transform.localRotation = UnityEngine.Quaternion.identity;

        }
        else
        {
            // Besides destroying the old right weapon, every mesh under the lower right arm is
            // hidden, because the weapon takes the place of the forearm.
            if (mWeponAttachedRight != null)
            {
                UnityEngine.Object.DestroyImmediate(mWeponAttachedRight);
            }
            for (int i = 0; i < mRootLowerRightArm.childCount; i++)
            {
                mRootLowerRightArm.GetChild(i).gameObject.SetActive(false);
            }
            // The name is set to the prefab name, so GetActiveLeaf on the lower right arm returns
            // the weapon name for the loadout.
            mWeponAttachedRight = UnityEngine.Object.Instantiate(theWeaponObject) as UnityEngine.GameObject;
            mWeponAttachedRight.name = objectName;
            mWeponAttachedRight.transform.parent = mMainNodesDictonery[sLowerRightArm];
            mWeponAttachedRight.transform.localPosition = UnityEngine.Vector3.zero;
            mWeponAttachedRight.transform.localRotation = UnityEngine.Quaternion.identity;

            // Let apply rainbow color to the new instantiated right hand weapon.
            if (mSkinId != null)
            {
                // The current skin is applied again, with false as the last argument, so that the
                // newly created right weapon picks up the bot's colours.
                BotSkinManager.Get.ConfigureBot(this, mSkinId, false);
            }
        }

        // Returns true on every path, so the result carries no information.
        return true;
    }

    public UnityEngine.Transform GetLeftHandWeaponTransform()
    {
        // BotEffect calls this to find the left weapon and its BarrelSpawnPoint. A left weapon
        // must be attached before it is called.
        return mWeponAttachedLeft.transform;
    }

    /// <summary>
    /// Destroy the weapon and any attach points.
    /// </summary>
    public void CleanTheBotForRelease()
    {
        // Called by ConfigureBot before the loadout is replayed. The fields still hold the
        // destroyed objects afterwards.
        UnityEngine.Object.DestroyImmediate(mWeponAttachedLeft);
        if (mWeponAttachedRight != null)
        {
            UnityEngine.Object.DestroyImmediate(mWeponAttachedRight);
        }
    }

    /// <summary>
    /// Turn the bot currently obtained to its default state.
    /// </summary>
    private void ResetBot()
    {
        // Iterates only the slot nodes, so every alternative mesh and any attached weapon instance
        // under them is hidden.
        foreach (KeyValuePair<string, UnityEngine.Transform> line in mMainNodesDictonery)
        {
            UnityEngine.Transform active = line.Value;
            int childCount = active.childCount;
            // Switch all them off at once
            for (int i = 0; i < childCount; i++)
            {
                active.GetChild(i).gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Switch the sibling meshes off and the given one on
    /// </summary>
    /// <param name="rootNode">Root node.</param>
    /// <param name="newActiveNode">Node.</param>
    private void ActivateLeafNode(UnityEngine.Transform rootNode, UnityEngine.Transform newActiveNode)
    {
        // Hides every sibling first, then shows one, so exactly one child of the slot is active
        // afterwards. This holds as long as newActiveNode is a child of rootNode.
        int count = rootNode.childCount;
        for (int i = 0; i < count; i++)
        {
            rootNode.GetChild(i).gameObject.SetActive(false);
        }
        // we only want to turn on one node
        newActiveNode.gameObject.SetActive(true);
    }

    private void ActivateLeafNode(UnityEngine.Transform rootNode, string newChildNode)
    {
        int count = rootNode.childCount;
        for (int i = 0; i < count; i++)
        {
            rootNode.GetChild(i).gameObject.SetActive(false);
        }

        // FindChild searches only direct children. A missing name gives null and the next line
        // throws, so both side meshes must exist under their slots.
        UnityEngine.Transform theChildNode = rootNode.FindChild(newChildNode);

        // we only want to turn on one node
        theChildNode.gameObject.SetActive(true);
    }

    /// <summary>
    /// Gets the active leaf. This is kind of like getting the gameobject name
    /// </summary>
    /// <returns>The active leaf.</returns>
    /// <param name="rootNode">Root node.</param>
    private string GetActiveLeaf(UnityEngine.Transform rootNode)
    {
        // This is a special case because we would have attached a weapon to the weapon node.
        // We only want the weapon, not anything else.
        if (rootNode == mMainNodesDictonery[mWeaponLeftArmCurrent])
        {
            // The left weapon slot is answered from the attached instance's name rather than from
            // the slot's children, so it needs a non-null mWeponAttachedLeft.
            return mWeponAttachedLeft.name;
        }

        // Returns the first active child in sibling order. After ActivateLeafNode there is at most
        // one active child.
        int count = rootNode.childCount;
        for (int i = 0; i < count; i++)
        {
            if (rootNode.GetChild(i).gameObject.activeSelf)
            {
                return rootNode.GetChild(i).gameObject.name;
            }
        }

        // No active child means the slot is empty. The slot name and child count are logged, and
        // an empty string is returned in place of a part name.
        UnityEngine.Debug.Log(rootNode.name + " - " + count);
        return string.Empty;
    }
}

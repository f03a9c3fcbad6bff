/*
 * Builds and drives the 3D view of a grid-based dojo match in Unity. It loads the arena and its
 * blocker prefab, then places block, core and bot models on the board and spawns projectile
 * effects when bots fire. One instance registers itself in Awake as the static accessor. Start
 * reads two marker positions that GridToWorldSpace uses to turn grid cells into local positions
 * under the arena holder. Graphics are built either in Start or, if the player is not loaded yet,
 * once on the PlayerLoaded event. Selection events from DojoManager are subscribed in Start,
 * removed in OnDestroy, and routed to bot and core selection state.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// Event payload for bot selection and unselection events; it carries the affected bot's state.
/// </summary>
public class BotSelectedArgs : EventArgs
{
    private BotState mBotState;

    public BotSelectedArgs(BotState botState)
    {
        mBotState = botState;
    }

    public BotState BotState
    {
        get { return mBotState; }
    }
}

/// <summary>
/// Event payload for core selection and unselection events; it carries the affected player core.
/// </summary>
public class CoreSelectedArgs : EventArgs
{
    private PlayerCore mPlayerCore;

    public CoreSelectedArgs(PlayerCore playerCore)
    {
        mPlayerCore = playerCore;
    }

    public PlayerCore PlayerCore
    {
        get { return mPlayerCore; }
    }
}

public class DojoGraphicsManager : CalletorBehaviour
{
    /// <summary>
    /// Returns the instance most recently assigned in Awake, and null before any Awake has run.
    /// </summary>
    public static DojoGraphicsManager Get { get { return sInstance; } }

    public const int NUM_TEAMS = 2;

    public GameObject CodeUIGO;
    public GameObject GameCam;
    public GameObject GameCamDefault;
    /// <summary>
    /// Only the localPosition of these two markers is used. The min marker is the grid origin, and
    /// the span between the two markers, divided by the board size, gives the cell size.
    /// </summary>
    public GameObject MarkerXminYmin;
    public GameObject MarkerXmaxYmax;

    public GameObject RocketPrefab;
    public GameObject LaserPrefab;
    public GameObject GatlingPrefab;
    public GameObject RailGunPrefab;
    public GameObject CombatRiflProjectilePrefab;
    public GameObject ChallengeGoalMarker;

    /// <summary>
    /// Tracks spawned block and core models so that the next SpawnBlockModels or SpawnCores call
    /// can destroy the old set before spawning again; bot models come from BotPool and are not kept
    /// here.
    /// </summary>
    private List<GameObject> mBlocks = new List<GameObject>();
    private List<GameObject> mCores = new List<GameObject>();

    private static DojoGraphicsManager sInstance;
    private GameObject mArenaHolder;
    /// <summary>
    /// Team A's prefab is used for the current player's core and team B's for the opponent's, as
    /// SpawnCoreModel chooses by ownership.
    /// </summary>
    private GameObject mCorePrefabTeamA;
    private GameObject mCorePrefabTeamB;

    private Vector3 mBottomLeftGridWorldPos;
    private Vector3 mTopRightGridWorldPos;

    /// <summary>
    /// Set only by InitialiseArena; SpawnBlockModels instantiates it for each blocked tile, so it
    /// relies on InitialiseArena having run with a known arena name.
    /// </summary>
    private GameObject mBlockPrefab = null;

    /// <summary>
    /// Runs before Start, so the singleton, arena holder and core prefabs are ready when graphics
    /// are first built.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        // Internal asignments
        sInstance = this;

        // From designer
        mArenaHolder = GameObject.Find("ArenaHolder");

        mCorePrefabTeamA = Resources.Load("coreBase_Blue_NEW") as GameObject;
        mCorePrefabTeamB = Resources.Load("coreBase_Red_NEW") as GameObject;
    }

    // Use this for initialization
    void Start()
    {
        // Cached once; every later GridToWorldSpace call measures from these two positions.
        mBottomLeftGridWorldPos = MarkerXminYmin.transform.localPosition;
        mTopRightGridWorldPos = MarkerXmaxYmax.transform.localPosition;

        // Initialise the graphics
        if(!PlayerManager.Get.IsPlayerLoaded)
        {
            PlayerManager.Get.PlayerLoaded += HandlePlayerManagerGetPlayerLoaded;
        }
        else
        {
            InitialiseGraphics(true);
        }

        // These four subscriptions are matched one for one by the removals in OnDestroy.
        DojoManager.Get.BotSelected += HandleBotSelected;
        DojoManager.Get.BotUnselected += HandleBotUnselected;
        DojoManager.Get.CoreUnselected += HandleCoreUnselected;
        DojoManager.Get.CoreSelected += HandleCoreSelected;
    }

    void HandlePlayerManagerGetPlayerLoaded(object sender, EventArgs e)
    {
        // Unsubscribing first ensures the graphics are built only once, even if the event fires
        // again.
        PlayerManager.Get.PlayerLoaded -= HandlePlayerManagerGetPlayerLoaded;
        InitialiseGraphics(true);
    }

    void OnDestroy()
    {
        DojoManager.Get.BotSelected -= HandleBotSelected;
        DojoManager.Get.BotUnselected -= HandleBotUnselected;
        DojoManager.Get.CoreUnselected -= HandleCoreUnselected;
        DojoManager.Get.CoreSelected -= HandleCoreSelected;
    }

    public void GraphicsUpdate()
    {
        if ((DojoManager.Get.TurnStage == TurnStage.Disabled)
            || (DojoManager.Get.TurnStage == TurnStage.SendingTurn))
        {
        }
    }

    /// <summary>
    /// Combat rifle, gatling and railgun all share FireProjectile and differ only in the prefab
    /// they pass.
    /// </summary>
    public void FireComabtRifleEffects(GameObject gameObject, BotState botState)
    {
        FireProjectile(gameObject, botState, CombatRiflProjectilePrefab);
    }

    public void FireGatlinggun(GameObject botGameObject, BotState botState)
    {
        FireProjectile(botGameObject, botState, GatlingPrefab);
    }

    public void FireRailgun(GameObject botGameObject, BotState botState)
    {
        FireProjectile(botGameObject, botState, RailGunPrefab);
    }

    /// <summary>
    /// Uses the child named BarrelSpawnPoint; if there are several, the last one in
    /// GetComponentsInChildren order wins. The laser spawns at that point's world position, is
    /// yawed to the bot's facing and moves in a straight line at 50 units per second because it
    /// gets a gravity-free Rigidbody. For any other facing value, the laser stays where it spawned,
    /// with no Rigidbody.
    /// </summary>
    public void FireLaserEffects(GameObject botGameObject, BotState botState)
    {
        Transform barrelSpawnPoint = null;

        Transform[] botModelTransforms = botGameObject.GetComponentsInChildren<Transform>();

        foreach (var t in botModelTransforms)
        {
            if (t.name == "BarrelSpawnPoint")
            {
                barrelSpawnPoint = t;
            }
        }

        GameObject laser = (GameObject)Instantiate(LaserPrefab, barrelSpawnPoint.position, Quaternion.identity);

        float velocityX = 0;
        float velocityY = 0;
        float speed = 50;

        Vector3 vecBarrelLocalRotation = new Vector3();

        // Grid Y maps to world Z. For example, XNegative gives a velocity of (-50, 0, 0) with a
        // yaw of 270.
        switch (botState.FacingDirection)
        {

            case FacingDir.YPositive:
                velocityY = speed;
                vecBarrelLocalRotation = new Vector3(0f, 0f, 0f);
                break;

            case FacingDir.XNegative:
                velocityX = -speed;
                vecBarrelLocalRotation = new Vector3(0, 270f, 0f);

                break;

            case FacingDir.YNegative:
                velocityY = -speed;

                vecBarrelLocalRotation = new Vector3(0f, -180f, 0f);

                break;

            case FacingDir.XPositive:
                velocityX = speed;

                vecBarrelLocalRotation = new Vector3(0f, 90f, 0f);

                break;
            default:
                return;
        }

        laser.transform.localEulerAngles = vecBarrelLocalRotation;
        laser.AddComponent<Rigidbody>();
        laser.rigidbody.useGravity = false;
        laser.rigidbody.velocity = new Vector3(velocityX, 0f, velocityY);
    }

    /// <summary>
    /// Same flow as the laser, but at 20 units per second. It also hands the firing bot's
    /// DamageEventHandler, read from the model stored by SetBotModel, to the rocket's script.
    /// </summary>
    public void FireRocketEffects(GameObject botGameObject, BotState botState)
    {
        // 1. Get the components
        Transform barrelSpawnPoint = null;

        Transform[] botModelTransforms = botGameObject.GetComponentsInChildren<Transform>();

        foreach (var t in botModelTransforms)
        {
            if (t.name == "BarrelSpawnPoint")
            {
                barrelSpawnPoint = t;
            }
        }

        GameObject rocket = (GameObject)Instantiate(RocketPrefab, barrelSpawnPoint.position, Quaternion.identity);
        RocketScript rocketScript = rocket.GetComponent<RocketScript>();
        rocketScript.AttackersDamageEventHandlerRef = botState.GetBotModel().GetComponent<DamageEventHandler>();

        float velocityX = 0;
        float velocityY = 0;
        float speed = 20;

        Vector3 vecBarrelLocalRotation = new Vector3();

        switch (botState.FacingDirection)
        {

            case FacingDir.YPositive:
                velocityY = speed;
                // Each rocket yaw is the laser's yaw for the same facing plus 180 degrees: 180/0,
                // 90/270, 0/-180 and 270/90.
                vecBarrelLocalRotation = new Vector3(0f, 180f, 0f);
                break;

            case FacingDir.XNegative:
                velocityX = -speed;
                vecBarrelLocalRotation = new Vector3(0, 90f, 0f);

                break;

            case FacingDir.YNegative:
                velocityY = -speed;

                vecBarrelLocalRotation = new Vector3(0f, 0f, 0f);

                break;

            case FacingDir.XPositive:
                velocityX = speed;

                vecBarrelLocalRotation = new Vector3(0f, 270f, 0f);

                break;
            default:
                return;
        }
        rocket.transform.localEulerAngles = vecBarrelLocalRotation;
        rocket.AddComponent<Rigidbody>();
        // No gravity for rocket
        rocket.rigidbody.useGravity = false;
        rocket.rigidbody.velocity = new Vector3(velocityX, 0f, velocityY);
    }

    /// <summary>
    /// Maps a grid cell to a local position whose height is the min marker's y. For example, with a
    /// board width of 10 and markers at x 0 and 20, xSize is 2, so grid x 3 becomes 3.5 * 2 = 7.
    /// Grid y maps to world z the same way.
    /// </summary>
    public Vector3 GridToWorldSpace(Vector2 objectGridPosition)
    {
        // The half-cell offset centres the model in its cell instead of placing it on the cell's
        // corner.
        objectGridPosition += new Vector2(.5f, .5f);

        float xDistance = mTopRightGridWorldPos.x - mBottomLeftGridWorldPos.x;
        float xSize = xDistance / DojoManager.sBoardWidth;

        float yDistance = mTopRightGridWorldPos.z - mBottomLeftGridWorldPos.z;
        float ySize = yDistance / DojoManager.sBoardHeight;

        Vector3 posFromZero = new Vector3((objectGridPosition.x * xSize), 0f, (objectGridPosition.y * ySize));
        Vector3 finalPosition = mBottomLeftGridWorldPos + posFromZero;

        return finalPosition;
    }

    /// <summary>
    /// The arena must load before blocks, because InitialiseArena sets the blocker prefab that
    /// SpawnBlockModels uses. Cores, bots and the goal marker follow.
    /// </summary>
    public void InitialiseGraphics(bool loadArena)
    {
        if (loadArena)
        {
            InitialiseArena();
        }

        SpawnBlockModels();

        SpawnCores();

        SpawnBotModels();

        SpawnChallengeGoal();
    }

    /// <summary>
    /// The prefab is cleared first, so an unrecognised arena name returns with it null and no arena
    /// is instantiated. The arena name doubles as the Resources path of the arena prefab.
    /// </summary>
    private void InitialiseArena()
    {
        mBlockPrefab = null;
        string arenaName = DojoManager.Get.GetArenaName();

        switch (arenaName)
        {
            case "rock_arena":
                mBlockPrefab = Resources.Load("rock_blocker") as GameObject;
                break;
            case "town_arena":
                mBlockPrefab = Resources.Load("town_blocker") as GameObject;
                break;
            case "rig_arena":
                mBlockPrefab = Resources.Load("rig_blocker") as GameObject;
                break;
            case "Foundry_arena":
                mBlockPrefab = Resources.Load("foundry_blocker") as GameObject;
                break;
            default:
                return;
        }

        GameObject arena = Resources.Load(arenaName) as GameObject;
        Instantiate(arena, mArenaHolder.transform.position, Quaternion.identity);
    }

    /// <summary>
    /// The list position is passed on so each bot gets a different idle animation phase.
    /// </summary>
    private void SpawnBotModels()
    {
        List<BotState> bots = DojoManager.Get.GetCurrentBots();

        int index = 0;
        foreach (BotState inBot in bots)
        {
            BotConfig botConfig = DojoManager.Get.GetBotConfig(inBot.BotPoolName);

            this.SpawnBotModel(index, inBot, botConfig);

            // Dead bots still get a model, which is then moved far below the board.
            if (!inBot.Alive)
            {
                var transform = inBot.GetBotModel().transform;
                transform.position = new Vector3(-100, -10000f, 0);
            }
            ++index;
        }
    }

    float CalculateProjectileFiringSolution(Vector3 barrelTransform, Vector3 targetTransform)
    {
        float h = barrelTransform.y - targetTransform.y;
        targetTransform.y = barrelTransform.y = 0;

        float l = (targetTransform - barrelTransform).magnitude;

        float v = 2.0f;
        float g = Physics.gravity.z;

        float sqrt = v * v * v * v - g * (g * (l * l) + 2 * h * (v * v));
        if (sqrt < 0)
            return 0;//Out of range

        sqrt = Mathf.Sqrt(sqrt);

        bool useLowAngle = false;

        if (useLowAngle)
            return Mathf.Atan((v * v - sqrt) / (g * l));
        else
            return Mathf.Atan((v * v + sqrt) / (g * l));
    }

    /// <summary>
    /// The marker is hidden first, so every mode except ChallengeReachDestination leaves it hidden.
    /// </summary>
    void SpawnChallengeGoal()
    {
        ChallengeGoalMarker.SetActive(false);

        MatchConfig m = DojoManager.Get.GetMatchConfig();
        if (m.MatchMode != MatchModes.ChallengeReachDestination)
            return;

        Vector2 p = ChallengeManager.Get.GetGoalPosition();

        ChallengeGoalMarker.SetActive(true);
        ChallengeGoalMarker.transform.position = GridToWorldSpace(p);


        // workaround to force the children to have the correct material
        ChallengeGoalMarker.renderer.material.SetColor("_TintColor", new Color(0.2f, 0.29803923f, 1f, 0.61960787f));

        // Only direct children of the marker are visited, and each one gets its own tint.
        foreach (Transform ct in ChallengeGoalMarker.transform)
        {
            ct.renderer.material.SetColor("_TintColor", new Color(0f, 0.09411765f, 0.6862745f, 0.5019608f));
        }
    }

    /// <summary>
    /// Reshows the marker at a new grid cell and uses the same mapping as SpawnChallengeGoal.
    /// </summary>
    public void ShowChallengeGoal(Vector2 pos)
    {
        ChallengeGoalMarker.SetActive(true);
        ChallengeGoalMarker.transform.position = GridToWorldSpace(pos);
    }

    public void HideChallengeGoal()
    {
        ChallengeGoalMarker.SetActive(false);
    }

    /// <summary>
    /// Old core models are destroyed and the list cleared before respawning, so a rebuild does not
    /// duplicate cores. Each core's selection icon is reset after its model exists.
    /// </summary>
    private void SpawnCores()
    {
        List<PlayerCore> cores = DojoManager.Get.GetCurrentCores();

        for (int i = 0; i < mCores.Count; i++)
        {
            Destroy(mCores[i]);
        }
        mCores.Clear();

        foreach (PlayerCore core in cores)
        {
            SpawnCoreModel(core);
            core.ResetSelectionIcon();
        }
    }

    /// <summary>
    /// Picks the prefab by ownership and parents the model to the arena holder at its grid cell. It
    /// turns the model 180 degrees when the board is rotated. It links the model to the owner's
    /// help point and core camera, and records the model on the core and in mCores.
    /// </summary>
    private void SpawnCoreModel(PlayerCore core)
    {
        GameObject coreModelPrefab = ((core.Player == DojoManager.Get.CurrentPlayerId) ? mCorePrefabTeamA : mCorePrefabTeamB);

        GameObject coreModel = Instantiate(coreModelPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        coreModel.name = core.Player.ToString() + " Core";

        coreModel.transform.parent = mArenaHolder.transform;
        coreModel.transform.localPosition = GridToWorldSpace(core.GridPosition.ToUnityVector2());

        coreModel.AddComponent<InspectableEntity>().SetIdentity(EntityType.Core, core.Player, core);

        if (DojoManager.Get.IsBoardRotated())
        {
            coreModel.transform.Rotate(new Vector3(0f, 180f, 0f));
        }

        DojoCameraManager.CoreCameraType type;

        if (core.Player == DojoManager.Get.CurrentPlayerId)
        {
            type = DojoCameraManager.CoreCameraType.Player;
            DojoHelpPointManager.Get.PlayerCoreHPPoint.Object3DtoTrack = coreModel.gameObject;
        }
        else
        {
            DojoHelpPointManager.Get.OpponentCoreHPPoint.Object3DtoTrack = coreModel.gameObject;
            type = DojoCameraManager.CoreCameraType.Opponent;
        }

        DojoCameraManager.Get().SetCoreCam(coreModel, type);

        // damaged core model, ugly as hell!
        if (core.CurrentHealth != core.MaxHealth)
        {
            coreModel.transform.FindChild("core_life_01").gameObject.SetActive(false);
        }

        core.SetModel(coreModel);

        mCores.Add(coreModel);
    }

    /// <summary>
    /// Takes a model from BotPool by rig type and pool name and reactivates it if needed. It
    /// colours the opponent's eye beams red, then places and faces the model on the grid. Finally
    /// it configures visuals, identity, idle animation, helper and sounds before linking the model
    /// to the bot state.
    /// </summary>
    private void SpawnBotModel(int index, BotState botState, BotConfig botConfig)
    {
        GameObject botModel = BotPool.Get.GetBot(botConfig.TheBotLoadOutConfigs.BotRigType, botState.BotPoolName, botConfig);
        if (!botModel.activeSelf)
            botModel.SetActive(true);

        if (botState.Player != DojoManager.Get.CurrentPlayerId)
        {
            SetEyeBeamColour(botModel, Color.red);
        }

        botModel.name = botConfig.Name;

        botModel.transform.parent = mArenaHolder.transform;
        Vector3 pos = GridToWorldSpace(botState.GridPosition.ToUnityVector2());
        botModel.transform.localPosition = pos;

        Vector3 rot = BotState.ConvertFacingToRotation(botState.FacingDirection);
        botModel.transform.localEulerAngles = rot;

        botModel.collider.enabled = true; // restore collider for built in models

        // Now retrieve its behaviour
        BotVisualsConfig mVisualConfig = botModel.GetComponent<BotVisualsConfig>();

        mVisualConfig.ConfigureBot(botConfig);

        botModel.GetComponent<InspectableEntity>().SetIdentity(EntityType.Bot, botState.Player, botState);

        string idle;
        // Any sentry coverage selects sentryIdleMelee, whether it covers one cell or more; with no
        // covered cells, the plain idle clip is used.
        if (botState.SentryCoveredGridPositions.Count > 1)
        {
            // 2x2
            idle = "sentryIdleMelee";
            idle = "sentryIdleMelee";
        }
        else if (botState.SentryCoveredGridPositions.Count == 1)
        {
            // 1x1
            idle = "sentryIdleMelee";
        }
        else
        {
            // no sentry
            idle = "idle";
        }

        // force different idle positions
        botModel.animation[idle].time = (0.43f * index);
        // The clip starts at 0.43 seconds per list index, so bot 3 starts at 1.29 s and the bots
        // don't idle in lockstep.
        botModel.animation.Play(idle);

        BotDojoHelper dojoHelper = botModel.GetComponent<BotDojoHelper>();
        // A helper already on the model is reused rather than added again.
        if (dojoHelper == null)
        {
            dojoHelper = botModel.AddComponent<BotDojoHelper>();
        }

        // reset 
        BotSoundHandler mBotSoundHandler = botModel.GetComponent<BotSoundHandler>();
        if (mBotSoundHandler)
        {
            mBotSoundHandler.ResetSounds();
        }

        dojoHelper.BotState = botState;

        // Done last; SpawnBotModels reads this model back through GetBotModel when moving dead
        // bots.
        botState.SetBotModel(botModel);
    }

    private void SpawnBlockModels()
    {
        for (int i = 0; i < mBlocks.Count; i++)
        {
            Destroy(mBlocks[i]);
        }
        mBlocks.Clear();

        // Every tile is scanned, and each tile whose state is BLOCK gets its own blocker model.
        for (int y = 0; y < DojoManager.sBoardHeight; y++)
        {
            for (int x = 0; x < DojoManager.sBoardWidth; x++)
            {
                if (DojoManager.Get.GetTileState(x, y) == (int)TileState.BLOCK)
                {
                    GameObject block = Instantiate(mBlockPrefab, Vector3.zero, Quaternion.identity) as GameObject;
                    block.name = "blockModel";
                    block.transform.parent = mArenaHolder.transform;
                    block.transform.localPosition = GridToWorldSpace(new Vector2(x, y));
                    // The rotation comes from (x * y) % 4, cast to FacingDir. For example, x 3 and
                    // y 2 give 6 % 4 = 2, while any tile in row or column 0 gives 0.
                    block.transform.localEulerAngles = BotState.ConvertFacingToRotation((FacingDir)((x * y) % 4));

                    mBlocks.Add(block);
                }
            }
        }
    }

    private void SetBotSelection(BotSelectedArgs e)
    {
        SetBotSelection(e.BotState);
    }

    /// <summary>
    /// Clears the core selection icon, marks the bot selected with a flag saying whether the
    /// current player owns it, and plays the selection sound.
    /// </summary>
    private void SetBotSelection(BotState bot)
    {
        SelectionIconCore.DeactivateSelectionIcon();
        bool isPlayers = (bot.Player == DojoManager.Get.CurrentPlayerId);
        bot.SetSelected(isPlayers);

        NGUITools.PlaySound(DojoAudioManager.Get.botSelection);
    }

    /// <summary>
    /// Passes both the selection state and whether the current player owns the core.
    /// </summary>
    private void SetCoreSelection(PlayerCore core, bool isSelected)
    {
        bool isPlayers;

        if (core.Player == DojoManager.Get.CurrentPlayerId)
        {
            isPlayers = true;
        }
        else
        {
            isPlayers = false;
        }
        core.SetSelected(isSelected, isPlayers);
    }

    private void HandleBotSelected(object sender, BotSelectedArgs e)
    {
        SetBotSelection(e);
    }

    private void HandleBotUnselected(object sender, BotSelectedArgs e)
    {
        // Do nothing
    }

    private void HandleCoreSelected(object sender, CoreSelectedArgs e)
    {
        SetCoreSelection(e.PlayerCore, true);
    }

    private void HandleCoreUnselected(object sender, CoreSelectedArgs e)
    {
        SetCoreSelection(e.PlayerCore, false);
    }

    /// <summary>
    /// Shared by combat rifle, gatling and railgun fire, with the laser's speed of 50 and the
    /// laser's yaw table. The same BarrelSpawnPoint lookup applies, and an unknown facing leaves
    /// the projectile static with no Rigidbody.
    /// </summary>
    private void FireProjectile(GameObject botGameObject, BotState botState, GameObject prefab)
    {
        Transform barrelSpawnPoint = null;

        Transform[] botModelTransforms = botGameObject.GetComponentsInChildren<Transform>();

        foreach (var t in botModelTransforms)
        {
            if (t.name == "BarrelSpawnPoint")
            {
                barrelSpawnPoint = t;
            }
        }

        GameObject p = (GameObject)Instantiate(prefab, barrelSpawnPoint.position, Quaternion.identity);

        float velocityX = 0;
        float velocityY = 0;
        float speed = 50;

        Vector3 vecBarrelLocalRotation = new Vector3();

        switch (botState.FacingDirection)
        {

            case FacingDir.YPositive:
                velocityY = speed;
                vecBarrelLocalRotation = new Vector3(0f, 0f, 0f);
                break;

            case FacingDir.XNegative:
                velocityX = -speed;
                vecBarrelLocalRotation = new Vector3(0, 270f, 0f);

                break;

            case FacingDir.YNegative:
                velocityY = -speed;

                vecBarrelLocalRotation = new Vector3(0f, -180f, 0f);

                break;

            case FacingDir.XPositive:
                velocityX = speed;

                vecBarrelLocalRotation = new Vector3(0f, 90f, 0f);

                break;
            default:
                return;
        }

        p.transform.localEulerAngles = vecBarrelLocalRotation;
        p.AddComponent<Rigidbody>();
        p.rigidbody.useGravity = false;
        p.rigidbody.velocity = new Vector3(velocityX, 0f, velocityY);
    }

    /// <summary>
    /// Restores the default eye colour through the same traversal as SetEyeBeamColour.
    /// </summary>
    public static void ResetEyeBeamColour(GameObject xBot)
    {
        SetEyeBeamColour(xBot, new Color(0f, 0.82f, 1f, 1f));
    }

    /// <summary>
    /// Looks only two levels below the child named heads and colours every material on each
    /// grandchild's MeshRenderer. Renderer.materials gives per-renderer instances, so only this
    /// model changes. A model without heads is left as it is.
    /// </summary>
    public static void SetEyeBeamColour(GameObject botModel, Color EyeColour)
    {
        GameObject heads = CalletorBehaviour.FindChild(botModel.gameObject, "heads");
        if (heads)
        {
            foreach (Transform h in heads.transform)
            {
                if (h)
                {
                    foreach (Transform h2 in h)
                    {
                        MeshRenderer mr = h2.gameObject.GetComponent<MeshRenderer>();
                        if (mr)
                        {
                            foreach (Material mat in mr.materials)
                            {
                                mat.color = EyeColour;
                            }
                        }
                    }
                }
            }
        }
    }
}

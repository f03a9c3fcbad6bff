/*
 * Backs the arena scroll panel. It collects its own and child UISprites as arena icons. When given
 * a new index, it sets ArenaType, writes the arena id into NewGameMenu.ArenaName and writes the
 * display name into the ArenaName label. Lock toggles the panel's collider to block or allow
 * scrolling, and Start defaults to the town arena.
 */
using UnityEngine;
using System.Collections.Generic;

public class SelectArena : CalletorBehaviour
{
    public ArenaTypeEnum ArenaType;
    
    private bool mEnableArenaSelection;
      
    public const string STR_TOWN_ARENA = "town_arena";
    public const string STR_RIG_ARENA = "rig_arena";
    public const string STR_ROCK_ARENA = "rock_arena";
    public const string STR_FOUNDRY_ARENA = "Foundry_arena";

    public const string STR_RIG_ARENA_NAME = "Rumble Rig";
    public const string STR_ROCK_ARENA_NAME = "Hardplace Rock";
    public const string STR_FOUNDRY_ARENA_NAME = "Molten Core";
    public const string STR_TOWN_ARENA_NAME = "Destropolis";

    public const string STR_NEW_GAME_MENU_GAMEOBJECT_NAME = "NewGameMenu";
    public const string STR_ARENA_GAMEOBJECT_NAME = "ArenaName";
    public const string STR_ARENA_ICON_GAMEOBJECT_NAME = "ArenaIcon";

    /// <summary>
    /// Both arrays use the order town, rig, rock, foundry. A type cast to int indexes them, so
    /// ArenaTypeEnum's integer values must equal these positions.
    /// </summary>
    public static readonly string[] STR_ARENA_NAMES = { STR_TOWN_ARENA_NAME, STR_RIG_ARENA_NAME, STR_ROCK_ARENA_NAME, STR_FOUNDRY_ARENA_NAME };
    public static readonly string[] STR_ARENAS = { STR_TOWN_ARENA, STR_RIG_ARENA, STR_ROCK_ARENA, STR_FOUNDRY_ARENA };
    private ArenaTypeEnum[] arenaTypeArray;

    private NewGameMenu mNewGameMenu;
    private UILabel mArenaName;
    private UISprite mArenaIcon;

    private int mCurrentArrayIndex;

    public bool EnableArenaSelection
    {
        get { return mEnableArenaSelection; }
        set { mEnableArenaSelection = value;}
    }

    public int CurrentArrayIndex
    {
        get { return mCurrentArrayIndex; }
        set { mCurrentArrayIndex = value; }
    }

    protected override void Awake()
    {
        base.Awake();
    }

    private List<UISprite> mArenaIcons;

    public List<UISprite> ArenaIcons
    {
        get
        {
            return mArenaIcons;
        }
    }

    void Start()
    {
        // The array position maps a scroll index to a type; for example, index 1 gives rig_arena.
        arenaTypeArray = new ArenaTypeEnum[]{
                ArenaTypeEnum.town_arena,
                ArenaTypeEnum.rig_arena,
                ArenaTypeEnum.rock_arena,
                ArenaTypeEnum.Foundry_arena};

        mArenaIcons = new List<UISprite>();
        // GetComponentsInChildren also returns a UISprite on this object itself, in hierarchy
        // order. NewGameMenu indexes this list by ArenaTypeEnum, so the sprites must sit in that
        // order.
        UISprite[] icons = gameObject.GetComponentsInChildren<UISprite>();

        foreach (var item in icons)
        {
            mArenaIcons.Add(item);
        }

        mNewGameMenu = GameObject.Find(STR_NEW_GAME_MENU_GAMEOBJECT_NAME).GetComponent<NewGameMenu>();      
        mArenaName = GameObject.Find(STR_ARENA_GAMEOBJECT_NAME).GetComponent<UILabel>();
        mArenaIcon = GameObject.Find(STR_ARENA_ICON_GAMEOBJECT_NAME).GetComponent<UISprite>();

        mArenaName.text = STR_TOWN_ARENA_NAME;
        ArenaType = ArenaTypeEnum.town_arena;
    }

    /// <summary>
    /// Needs Start to have run. For example, index 2 gives rock_arena, so NewGameMenu.ArenaName
    /// becomes "rock_arena" and the label shows "Hardplace Rock". An index outside 0 to 3 throws.
    /// </summary>
    public void UpdateArenaIcon(int index)
    {
        mCurrentArrayIndex = index;
        ArenaType = arenaTypeArray[mCurrentArrayIndex];

        mNewGameMenu.ArenaName = GetStringFromArenaType(ArenaType);
        mArenaName.text = GetCoolStringFromArenaType(ArenaType);
    }

    /// <summary>
    /// True disables the panel's collider so it ignores input; false enables it again.
    /// </summary>
    public void Lock(bool _lock)
    {
        gameObject.collider.enabled = !_lock;
    }

    string GetCoolStringFromArenaType(ArenaTypeEnum arenaType)
    {
        return SelectArena.STR_ARENA_NAMES[(int)arenaType];
    }

    string GetStringFromArenaType(ArenaTypeEnum arenaType)
    {
        return SelectArena.STR_ARENAS[(int)arenaType];
    }
}

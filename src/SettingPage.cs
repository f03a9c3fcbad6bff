/*
 * Runs the settings screen: two popup lists choose the game mode and the match region, two text
 * fields show the signed-in player's ids, and a grid lists every cheat. Start fills the popups
 * from enum names and builds one cheat item per public static method of Cheats found by
 * reflection. Authentication success only raises a flag, and Update copies the ids into the fields
 * on a later frame once the player is authenticated.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;
using System;

public class SettingPage : CalletorBehaviour
{
    public delegate void SlideOutHandler();
    public event SlideOutHandler SlideOutEvent;

    public AnimationClip ScreenInAnimation;
    public AnimationClip ScreenOutAnimation;

    public static SettingPage Instance;

    public GameObject CheatItemPrefab;
    public UIGrid CheatUIGrid;

    public UIPopupList GameModeSelection;
    public UIPopupList RegionSelection;
    [IgnoreValidation]
    public Color ColorListViewItemSelected;

    public UIInput PlayerId;
    public UIInput OpponentId;
    public UIInput CalletorId;
    public GameObject CheatButton;

    private bool mDeactivate = false;
    private CheatListView mTheCheatListview;
    private bool mRefreshData = false;

    private bool mAttachedToEvents;
    private MethodInfo[] mMethodInfos;

    protected override void Awake()
    {
        base.Awake();
        // Static handle to the most recently awakened page; a second instance would replace the
        // first.
        Instance = this; 
        
        // These lookups use fixed scene paths and replace any references set in the inspector; if
        // a path is missing, GameObject.Find returns null and GetComponent throws.
        GameModeSelection = GameObject.Find("DojoSpecific/GameMode/Popup List").GetComponent<UIPopupList>();
        RegionSelection = GameObject.Find("DojoSpecific/Regions/Popup List").GetComponent<UIPopupList>();
    }

    // Use this for initialization
	void Start () 
    {
        mTheCheatListview = CheatUIGrid.GetComponent<CheatListView>();

        GameModeSelection.items = new List<string>();
        string[] gameModeNames = System.Enum.GetNames(typeof(HakitsuManager.GameMode));
        foreach (string gmn in gameModeNames)
        {
            GameModeSelection.items.Add(gmn);
        }

        string gmString = HakitsuManager.Get.CurrentGameMode.ToString();
        if (gmString != null && !gmString.Equals(string.Empty))
        {
            // Selects the current mode before the change handler is attached, so this initial
            // selection cannot call it.
            GameModeSelection.selection = gmString;
        }
        GameModeSelection.onSelectionChange = OnChangeTheGameType;

        RegionSelection.items = new List<string>();
        string[] regionNames = Enum.GetNames(typeof(MatchManager.Regions));
        foreach (string rn in regionNames)
        {
            RegionSelection.items.Add(rn);
        }

        string regionString = MatchManager.Get.CurrentRegion.ToString();
        if (regionString != null && !regionString.Equals(string.Empty))
        {
            RegionSelection.selection = regionString;
        }
        RegionSelection.onSelectionChange = OnChangeRegion;

        PopulateCheats();

        // Fills the id fields on the first Update after the player is authenticated, even if
        // authentication finished before this page started.
        mRefreshData = true;
	}

    void OnDestroy()
    {
        CheatItemPrefab = null;
    }

	// Update is called once per frame
	void Update () 
    {
	    if (mDeactivate)
        {
            mDeactivate = false;
            gameObject.SetActive(false);
        }

        // Checked every frame until authenticated; afterwards the flag stays clear until the next
        // AuthenticationSucceeded.
        if (mRefreshData && AuthenticationManager.Get.IsAuthenticated())
        {
            CalletorId.text = AuthenticationManager.Get.PlayerId;
            PlayerId.text = AuthenticationManager.Get.PlayerAlias;
            mRefreshData = false;
        }
        
	}
    void OnEnable()
    {
        // OnEnable and OnDisable tie the subscription to whether the page is active; the flag
        // keeps repeated enables from adding the handler twice.
        AttachToEvents();
    }

    void OnDisable()
    {
        DetachFromEvents();
    }

    public void OnChangeTheGameType(string str)
    {
        if (PlayerManager.Get.CurrentSaveData != null)
        {
            // Parses the popup's current selection rather than the argument; the items are enum
            // names, so Enum.Parse succeeds for any of them. The change is ignored while no save
            // data is loaded.
            HakitsuManager.Get.CurrentGameMode = (HakitsuManager.GameMode)System.Enum.Parse(typeof(HakitsuManager.GameMode), GameModeSelection.selection);
        }
    }

    public void OnChangeRegion(string str)
    {
        MatchManager.Get.CurrentRegion = (MatchManager.Regions)System.Enum.Parse(typeof(MatchManager.Regions), RegionSelection.selection);
    }

    public void PopulateCheats()
    {
        mMethodInfos = typeof(Cheats).GetMethods(BindingFlags.Public | BindingFlags.Static);
        foreach (MethodInfo theMI in mMethodInfos)
        {
            GameObject newGO = Instantiate(CheatItemPrefab) as GameObject;
            newGO.transform.parent = CheatUIGrid.transform;
            // Reparenting keeps the world scale, so local scale is reset to 1 to fit the grid.
            newGO.transform.localScale = new Vector3(1f, 1f, 1f);
           
            newGO.GetComponent<CheatListViewItem>().NewItem(theMI, mTheCheatListview);
            CheatUIGrid.Reposition();
        }
    }

    private void AttachToEvents()
    {
        if (!mAttachedToEvents)
        {
            AuthenticationManager.Get.AuthenticationSucceeded += HandleAuthenticationSucceeded;
            mAttachedToEvents = true;
        }
    }

    private void DetachFromEvents()
    {
        if (mAttachedToEvents)
        {
            AuthenticationManager.Get.AuthenticationSucceeded -= HandleAuthenticationSucceeded;
            mAttachedToEvents = false;
        }
    }

    private void HandleAuthenticationSucceeded(object sender, AuthenticationEventArgs e)
    {
        mRefreshData = true;
    }
}

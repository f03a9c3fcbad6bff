/*
 * Builds the lobby's scrolling list of incoming requests and match rows, and runs a
 * pull-to-refresh indicator above it. Awake caches the drag panel, the row container and
 * LobbyMenu, publishes the instance through Get, and creates the refresh label inside the
 * container. Update advances the refresh state each frame from the drag flag, the mouse release
 * and the drag panel's height. Entering Loading calls LobbyMenu.RefreshLobby, and its results come
 * back through PopulateMatchesTable, which rebuilds the rows and returns the state to None. Rows
 * are also indexed by opponent id so that UpdatePlayerName can rewrite names after the table is
 * built.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HakitsuBrowser : CalletorBehaviour
{

    public UIAtlas menuAtlas;
    public UIFont browserFont15;
    public UIFont browserFont25;
    public UIFont statusFont;
    public AudioClip clickOnMatchSound;
    /// <summary>
    /// Vertical gap between the container origin and the first row; each row is placed at y =
    /// -yOffset - 156 * its index.
    /// </summary>
    public int yOffset;
    [IgnoreValidationAttribute()]
    public float refreshPeriod;
    public bool repopulateGamesTable;

    /// <summary>
    /// Pull-to-refresh phases: None waits for a drag, Moving follows the pull, ReleaseToRefresh
    /// means the panel is pulled past its threshold, and Loading spins while the lobby reloads.
    /// </summary>
    public enum RefreshState
    {
        None,
        Moving,
        ReleaseToRefresh,
        Loading,
    };

    LobbyMenu mLobbyMenu;

    /// <summary>
    /// Update reads this to leave None and clears it on each release it handles; this class only
    /// ever clears it.
    /// </summary>
    public bool Isdragging = false;
    public bool IsReleased = false;
    UnityEngine.GameObject mRefreshGameobject;
    UISprite mRefreshSprite;
    UILabel mRefreshLabel;
    /// <summary>
    /// The first three keys are looked up through TextManager.Get.RequestText by ChangeRefreshState
    /// for the indicator label.
    /// </summary>
    private const string mPullDownToRefreshTextID = "LOBBY_SCROLL_PANEL_PULL_DOWN_TO_REFRESH";
    private const string mReleaseToRefreshTextID = "LOBBY_SCROLL_PANEL_RELEASE_TO_REFRESH";
    private const string mLoadingTextID = "LOBBY_SCROLL_PANEL_LOADING";
    private const string mNewGameTextID = "LOBBY_SCROLL_PANEL_NEW_GAME";

    GameObject mFirstEntry;
    UILabel localIDField;
    UILabel remoteIDField;

    /// <summary>
    /// These hold the rows created by ConstructMatchesTable so that ClearMatchUI can destroy them
    /// before the next rebuild.
    /// </summary>
    List<GameObject> mRequestGameObject = new List<GameObject>();
    List<GameObject> mMatchItemGameObject = new List<GameObject>();
    /// <summary>
    /// Maps an opponent id to that opponent's match rows; one opponent can have several matches, so
    /// each key holds a list.
    /// </summary>
    Dictionary<string, List<GameObject>> mMatchesForPlayer = new Dictionary<string, List<GameObject>>();

    private float refreshTimer = 0f;
    private MatchesDragPanel mDragPanel;

    protected override void Awake()
    {
        base.Awake();
        // These scene objects are required: if Find returns null, the GetComponent call on it
        // throws.
        mDragPanel = GameObject.Find("EntriesScrollPanel/DragPanel").GetComponent<MatchesDragPanel>();
        mMatchItemsContainer = GameObject.Find("EntriesScrollPanel/DragPanel/Container");
        mLobbyMenu = GameObject.Find("LobbyMenu").GetComponent<LobbyMenu>();
        // Get returns this instance, so only the most recently awakened browser is reachable
        // through it.
        mInstance = this;
        mRefreshGameobject = Instantiate(Resources.Load("RefreshLabel", typeof(GameObject))) as GameObject;
        // Parented to the row container so it scrolls with the rows; at y = 156, one row height
        // above the origin, it stays out of view until the list is pulled down.
        mRefreshGameobject.transform.parent = mMatchItemsContainer.transform;
        mRefreshGameobject.transform.localPosition = new Vector3(0, 156f, 0);
        mRefreshGameobject.transform.localScale = Vector3.one;
        mRefreshSprite = mRefreshGameobject.transform.FindChild("Sprite").GetComponent<UISprite>();
        mRefreshLabel = mRefreshGameobject.transform.FindChild("Label").GetComponent<UILabel>();
    }
    public void Start()
    {
    }

    private DojoManager mHakitsuManager;
    private NetworkManager mNetworkManager;
    private GameObject mMatchItemsContainer;

    private RefreshState mRefreshState = RefreshState.None;

    /// <summary>
    /// Records the state and updates the indicator. Moving has no case, so entering it leaves the
    /// sprite and text as they were. Each entry into Loading sends a new lobby refresh, whether it
    /// comes from Update or from OnApplicationPause.
    /// </summary>
    public void ChangeRefreshState(RefreshState state)
    {
        mRefreshState = state;
        switch (mRefreshState)
        {
            case RefreshState.None:
                mRefreshSprite.spriteName = "arrow";
                // Gives the arrow an orientation different from the identity used by the other
                // states while the user is pulling.
                mRefreshSprite.transform.localRotation = new Quaternion(90, 0, 0, 0);
                mRefreshLabel.text = TextManager.Get.RequestText(mPullDownToRefreshTextID);
                break;
            case RefreshState.ReleaseToRefresh:
                // The sprite name is left unchanged, so the arrow from None stays and only its
                // orientation changes.
                mRefreshSprite.transform.localRotation = Quaternion.identity;
                mRefreshLabel.text = TextManager.Get.RequestText(mReleaseToRefreshTextID);
                break;
            case RefreshState.Loading:
                mRefreshSprite.transform.localRotation = Quaternion.identity;
                // Swapped for the spinner that Update rotates for as long as this state lasts.
                mRefreshSprite.spriteName = "spinnerOutie";
                mRefreshLabel.text = TextManager.Get.RequestText(mLoadingTextID);
                // This is asynchronous: the rows are rebuilt and the state returns to None only
                // when LobbyMenu calls PopulateMatchesTable.
                mLobbyMenu.RefreshLobby();
                break;
        }
    }

    /// <summary>
    /// Unity runs Update before LateUpdate, so a release is seen here before MatchesDragPanel
    /// starts snapping the panel back in the same frame. Example with pullDownMax 120: dragging to
    /// y = -130 moves Moving to ReleaseToRefresh, and releasing there enters Loading.
    /// </summary>
    public void Update()
    {
        // Stops all polling once the indicator object has been destroyed.
        if (mRefreshGameobject == null)
        {
            return;
        }
        switch (mRefreshState)
        {
            case RefreshState.None:
                if (Isdragging)
                {
                    ChangeRefreshState(RefreshState.Moving);
                }
                break;
            case RefreshState.Moving:
                // Releasing before the threshold is passed cancels back to None without
                // refreshing.
                if (Input.GetMouseButtonUp(0))
                {
                    Isdragging = false;
                    ChangeRefreshState(RefreshState.None);
                    break;
                }
                if (mDragPanel.transform.localPosition.y < -mDragPanel.pullDownMax)
                {
                    ChangeRefreshState(RefreshState.ReleaseToRefresh);
                }
                break;
            case RefreshState.ReleaseToRefresh:
                // This is checked before the release, so once the panel has come back above its
                // top, releasing no longer triggers a reload.
                if (mDragPanel.transform.localPosition.y > 0f)
                {
                    ChangeRefreshState(RefreshState.Moving);
                    break;
                }
                if (Input.GetMouseButtonUp(0))
                {
                    Isdragging = false;
                    ChangeRefreshState(RefreshState.Loading);
                }
                break;
            case RefreshState.Loading:
                // Spins about z at 500 degrees per second, scaled by the smoothed frame time,
                // until PopulateMatchesTable resets the state.
                mRefreshSprite.transform.Rotate(0f, 0f, -500 * Time.smoothDeltaTime);
                break;
        }
    }

    /// <summary>
    /// LobbyMenu calls this once both list requests have answered. It rebuilds the rows and then
    /// ends the Loading spinner, and it resets to None even if the refresh did not start here.
    /// </summary>
    public void PopulateMatchesTable(List<MatchDisplayInfo> matches, List<MatchRequest> requests)
    {
        ConstructMatchesTable(matches, requests);
        ChangeRefreshState(RefreshState.None);
    }

    private static HakitsuBrowser mInstance;

    /// <summary>
    /// Singleton accessor assigned in Awake; it is null until a browser has awakened.
    /// </summary>
    public static HakitsuBrowser Get
    {
        get
        {
            return mInstance;
        }
    }

    /// <summary>
    /// Rewrites the opponent name on every row indexed under playerId, using the same uppercasing
    /// and truncation as ConstructMatchesTable. Unknown ids do nothing, and rows from before the
    /// last rebuild are gone from the index because ClearMatchUI empties it. Only the direct
    /// children of each row are searched for the label.
    /// </summary>
    public void UpdatePlayerName(string playerId, string name)
    {
        List<GameObject> items;
        if (mMatchesForPlayer.TryGetValue(playerId, out items))
        {
            foreach (var item in items)
            {
                foreach (Transform child in item.transform)
                {
                    if (child.gameObject.name == "OpponentUsernameLabel")
                    {
                        string fullname = name.ToUpper();
                        child.gameObject.GetComponent<UILabel>().text = HakitsuManager.TruncateName(fullname);
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Does nothing; each row's avatar is set once through OpponentAvatarTexture.Initialise in
    /// ConstructMatchesTable.
    /// </summary>
    public void UpdatePlayerPhoto(string playerId)
    {
    }

    /// <summary>
    /// Destroys the previous rows, then lays out request rows followed by match rows in one column.
    /// count runs across both loops, so matches continue below requests: with yOffset 20 and two
    /// requests, the first match row sits at y = -20 - 2 * 156 = -332.
    /// </summary>
    void ConstructMatchesTable(IList<MatchDisplayInfo> matches, List<MatchRequest> requests)
    {
        ClearMatchUI();

        int count = 0;
        GameObject lastItemAdded = null;

        // cerate challenges from OTHERS at top.
        foreach (MatchRequest mr in requests)
        {
            // Extracted before the row is built and handed to the row's AnswerInvite component.
            MatchData match = mr.Match.GetMatchData();

            GameObject listItem = Instantiate(Resources.Load("MatchItemRequest", typeof(GameObject))) as GameObject;
            listItem.name = "Request" + count;
            listItem.transform.parent = mMatchItemsContainer.transform;
            listItem.transform.localPosition = new Vector3(0, -yOffset, 0) + new Vector3(0, -156f, 0) * count;

            listItem.transform.localScale = Vector3.one;
            listItem.layer = LayerMask.NameToLayer("GUI");
            UILabel userName = listItem.transform.FindChild("UsernameLabel").GetComponent<UILabel>();
            var displayName = mr.User.Username;
            userName.text = HakitsuManager.TruncateName(displayName);
            listItem.GetComponent<AnswerInvite>().MatchData = match;
            // Tracked so that the next rebuild destroys it.
            mRequestGameObject.Add(listItem);
            count += 1;
        }

        foreach (MatchDisplayInfo item in matches)
        {
            lastItemAdded = Instantiate(Resources.Load("matchItem", typeof(GameObject))) as GameObject;

            lastItemAdded.name = "Entry " + count + " Container";
            lastItemAdded.transform.parent = mMatchItemsContainer.transform;
            lastItemAdded.transform.localPosition = new Vector3(0, -yOffset, 0) + new Vector3(0, -156f, 0) * count;

            lastItemAdded.transform.localScale = Vector3.one;
            lastItemAdded.layer = LayerMask.NameToLayer("GUI");

            var avatarGameObject = lastItemAdded.transform.FindChild("opponentPictureFrame").gameObject;
            var avatar = avatarGameObject.GetComponent<OpponentAvatarTexture>();
            // Avatar loading for the opponent is left to the row's OpponentAvatarTexture.
            avatar.Initialise(item.User);

            UISprite endIcon = lastItemAdded.transform.FindChild("endIcon").GetComponent<UISprite>();
            // Only won or lost matches show an end icon; every other status hides it.
            if (item.MatchStatus == HakitsuStatus.Won)
            {
                endIcon.spriteName = "winIcon";
                endIcon.MakePixelPerfect();
            }
            else if (item.MatchStatus == HakitsuStatus.Lost)
            {
                endIcon.spriteName = "lossIcon";
                endIcon.MakePixelPerfect();
            }
            else
            {
                endIcon.enabled = false;
            }


            UILabel userName = lastItemAdded.transform.FindChild("OpponentUsernameLabel").GetComponent<UILabel>();
            // Match rows are uppercased before truncation, while request rows keep the username's
            // original case.
            var displayName = item.OpponentDisplayName.ToUpper();
            userName.text = HakitsuManager.TruncateName(displayName);

            UILabel starting = lastItemAdded.transform.FindChild("gameUptimeLabel").GetComponent<UILabel>();
            starting.text = item.MatchStartTime;

            UILabel lastMove = lastItemAdded.transform.FindChild("moveTimeLabel").GetComponent<UILabel>();

            lastMove.text = item.LastMoveText;

            Transform battleReadyButton = lastItemAdded.transform.FindChild("battleReadyButton");
            UISprite myTurnBackground = battleReadyButton.FindChild("battleReadyBackground").GetComponent<UISprite>();

            UILabel myTurnLabel = battleReadyButton.FindChild("battleReadyLabel").GetComponent<UILabel>();

            mMatchItemGameObject.Add(lastItemAdded);

            // Rows with no opponent id are left out of the index, so UpdatePlayerName can never
            // rename them.
            if (item.OpponentId != null)
            {
                if (!mMatchesForPlayer.ContainsKey(item.OpponentId))
                {
                    mMatchesForPlayer[item.OpponentId] = new List<GameObject>();
                }
                mMatchesForPlayer[item.OpponentId].Add(lastItemAdded);
            }

            count += 1;

            // Only in NetworkPlay does the row receive its match for click handling, plus a status
            // label and turn background; in other modes the prefab's label, background and
            // LoadMatchOnClick fields stay as they are.
            if (HakitsuManager.Get.CurrentGameMode == HakitsuManager.GameMode.NetworkPlay)
            {
                LoadMatchOnClick loadMatchOnClickScript = lastItemAdded.GetComponent<LoadMatchOnClick>();
                loadMatchOnClickScript.SetMatch(item.Match, item.HaveOpponent, item.MyTurn, item.MatchStatus);

                myTurnLabel.text = item.StatusText;
                // Both waiting states share the opponent-turn background. Statuses not matched by
                // any branch keep the prefab's background.
                if (item.MatchStatus == HakitsuStatus.MatchMaking || item.MatchStatus == HakitsuStatus.Invited) // matchmaking
                {
                    myTurnBackground.spriteName = "QuadrilateralOpponentTurn";
                }
                else if (item.MatchStatus == HakitsuStatus.Open)
                {
                    // For open matches the background shows whose turn it is.
                    if (item.MyTurn)
                    {
                        myTurnBackground.spriteName = "QuadrilateralYourTurn";
                    }
                    else
                    {
                        myTurnBackground.spriteName = "QuadrilateralOpponentTurn";
                    }
                }
                else if (item.MatchStatus == HakitsuStatus.ChooseWalkers)
                {
                    myTurnBackground.spriteName = "QuadrilateralYourTurn";
                }
                else if (item.MatchStatus == HakitsuStatus.Won)
                {
                    myTurnBackground.spriteName = "QuadrilateralVictory";
                }
                else if (item.MatchStatus == HakitsuStatus.Lost)
                {
                    myTurnBackground.spriteName = "QuadrilateralDefeat";
                }
            }
        }
    }

    /// <summary>
    /// Unity defers Destroy to the end of the frame, so old rows still exist while new ones are
    /// created in the same call. Clearing the lists keeps the same objects from being destroyed
    /// again on the next rebuild.
    /// </summary>
    private void ClearMatchUI()
    {
        foreach (GameObject itemGo in mMatchItemGameObject)
        {
            Destroy(itemGo);
        }

        foreach (GameObject itemGo in mRequestGameObject)
        {
            Destroy(itemGo);
        }

        mMatchItemGameObject.Clear();
        mRequestGameObject.Clear();
        mMatchesForPlayer.Clear();
    }

    /// <summary>
    /// Unity passes false when the app resumes. Nothing happens while matchmaking or when another
    /// menu is showing; otherwise entering Loading spins the indicator and reloads both lists.
    /// </summary>
    void OnApplicationPause(bool paused)
    {
        // refresh when user brings us into focus so that they don't have to
        // drag to get new matches.
        if (!paused)
        {
            if (!HakitsuManager.Get.IsMatchMaking && HakitsuManager.Get.CurrentMenu == Menu.MenuType.LobbyMenu)
            {
                ChangeRefreshState(RefreshState.Loading);
            }
        }
    }
}

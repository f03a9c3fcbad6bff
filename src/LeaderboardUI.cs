/*
 * Leaderboard menu. It shows one board at a time, picked with left and right buttons and marked by
 * pips, and filtered by time scope and a friends-only checkbox. Each load asks LeaderboardsManager
 * for ten rows starting at the current page. The row objects are rebuilt when
 * FilteredLeaderboardsLoaded delivers results, short pages are padded with hidden rows, and a
 * separate pinned row shows the local player. Dragging the entries panel past its top or bottom,
 * then letting it settle for two frames, moves to the previous or next page.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LeaderboardUI : Menu
{
	// 10 entries per screen
	private const int MAX_ENTRIES_PER_PAGE = 10;
	/// <summary>
	/// Panel y restored by ResetPanelPosition; the clip y below is set alongside it.
	/// </summary>
	private const float PANEL_INIT_Y_POS = 105f;
	private const float PANEL_INIT_Y_CLIP = -160f;
	private const float ENTRY_HEIGHT = 80f;
	private const float TOP_DRAG_Y = 105f;
	/// <summary>
	/// Base of the next-page pull threshold, recomputed in SetupEntries from the row count.
	/// </summary>
	private float mBottomDragY = 0f;
	private const float DRAG_DISTANCE = 100f;
	/// <summary>
	/// Frames the released panel must stay still before a page change is applied.
	/// </summary>
	private const int SETTLE_FRAMES = 2;

	// singleton
	static LeaderboardUI sInstance;

	public static LeaderboardUI Get
	{
		get { return sInstance; }
	}
	
	// access
	public UISprite[] Pips;
	public UILabel Title;
	private string mPipSelectedName;
	private string mPipUnselectedName;
	public GameObject EntriesParent;
	public GameObject UserPosParent;
	public UIPanel EntriesPanel;

	/// <summary>
	/// Looked up by name in the scene; hidden while the menu is open and shown again in OnDisable.
	/// </summary>
	private readonly string mQuestionMarkName = "QuestionMarkAnchorTopRight";
	private readonly string mHelpButtonName = "HelpButton";
	private GameObject mQuestionMark;
	private GameObject mHelpButton;

	/// <summary>
	/// Pinned row under UserPosParent showing the local player, kept apart from Entries.
	/// </summary>
	LeaderboardEntry PlayerEntry;

	public UICheckbox FriendsCheckbox;
	private bool mFriendsOnly = false;

	/// <summary>
	/// Page index, not row index; LoadPage multiplies it by MAX_ENTRIES_PER_PAGE.
	/// </summary>
	int mStartRow = 0;
	int mRows = 10;
	private int mMinEntriesPerPage = 5;

	private TimeScope mTimeScope;

	List<LeaderboardEntry> Entries;

	LeaderboardsManager.Leaderboards mCurrentLeaderboardPage;

	protected override void Awake()
	{
		base.Awake();
		
		sInstance = this;

		mQuestionMark = GameObject.Find(mQuestionMarkName);
		mHelpButton = GameObject.Find(mHelpButtonName);

		Vector4 clipping = EntriesPanel.clipRange;
		float clippingHeight = clipping.w;
		// Rows that fill the visible clip area: a clip height of 400 gives 400 / 80 = 5, and short
		// pages are padded up to this count.
		mMinEntriesPerPage = (int) (clippingHeight / ENTRY_HEIGHT);
	}
	
	void Start()
	{
		transform.localPosition = Vector3.zero;
		// The selected and unselected pip looks are copied from the first two pips, so Pips needs
		// at least two entries here.
		mPipSelectedName = Pips[0].spriteName;
		mPipUnselectedName = Pips[1].spriteName;

		Entries = new List<LeaderboardEntry>();

		CreateUserEntry();
	}

	void OnDisable()
	{
		mQuestionMark.SetActive(true);
		mHelpButton.SetActive(true);
	}

    void CreateUserEntry()
    {
        PlayerEntry = InstantiateEntry(UserPosParent);
    }
    void ResetUserEntry()
    {
		string value = AuthenticationManager.Get.PlayerAlias;

        PlayerEntry.SetUser(LocalUser);
    }

	User mLocalUser = null;
	User LocalUser
	{
		get
		{
			// Built once from AuthenticationManager on first read and cached afterwards.
			if (mLocalUser != null) return mLocalUser;
			mLocalUser = new User();
			mLocalUser.CalletorId = AuthenticationManager.Get.PlayerId;
            mLocalUser.Username = AuthenticationManager.Get.PlayerAlias;
			mLocalUser.PhotoUrl = AuthenticationManager.Get.PlayerPhoto;
            return mLocalUser;
		}
		set
		{
			mLocalUser = value;
		}
	}

	/// <summary>
	/// Called when the menu opens: hides the help icons, reads the checkbox before any load, pins
	/// the local player, resets the panel and starts on TOTAL_WINS.
	/// </summary>
	public override void Initialise()
	{
		mQuestionMark.SetActive(false);
		mHelpButton.SetActive(false);
		GetFriendsOnlyFromWidget();
		ResetUserEntry();
		ResetPanelPosition();
		LeaderboardsManager.Get.LoadAllLeaderboards();
		mCurrentLeaderboardPage = LeaderboardsManager.Leaderboards.TOTAL_WINS;
		UpdateSelection();
	}

	float YCheck()
	{
		float y = EntriesPanel.transform.localPosition.y;
		return y;
	}

	float mPanelLastY;
	void UpdateLastY()
	{
		mPanelLastY = YCheck();
	}

	int mPageChange = 0;
	int mSettledFrames = 0;
	/// <summary>
	/// Drag paging: y below 5 marks a previous-page request and y above mBottomDragY + 100 marks a
	/// next-page request; these checks return early every frame while the pull lasts. Once y is
	/// back in range, no finger touches the screen and y stays at the last recorded value for
	/// SETTLE_FRAMES frames, the request is applied and cleared.
	/// </summary>
	void UpdateDragPage()
	{
		if (Entries.Count <= 1)
		{
			return;
		}

		float y = YCheck();
		
		float maxTopDragPull = 5.0f;
		if (y < maxTopDragPull)
		{
			mPageChange = -1;
			return;
		}
		// With 10 rows, mBottomDragY is 10 * 79 - 200 = 590, so a next-page pull needs y above
		// 690.
		float maxBottomDragPull = mBottomDragY+DRAG_DISTANCE;
		if (y >  maxBottomDragPull)
		{
			mPageChange = 1;
			return;
		}

		if (mPageChange == 0)
		{
			return;
		}

		if (Input.touchCount > 0)
		{
			return;
		}

		// Any movement restarts the settle count from the new position.
		if (y != mPanelLastY)
		{
			mSettledFrames = 0;
			UpdateLastY();
			return;
		}

		// The first still frame counts 1, which is below 2; the second still frame reaches 2 and
		// applies the change.
		mSettledFrames ++;

		if (mSettledFrames < SETTLE_FRAMES)
		{
			return;
		}

		if (mPageChange>0)
		{
			Repaginate(false);
		}
		else
		{
			Repaginate(true);
		}
		mSettledFrames = 0;
		mPageChange = 0;
	}

	void Update()
	{
		UpdateDragPage();
	}

	void ResetPanelPosition()
	{
		Vector3 pos = EntriesPanel.transform.localPosition;
		pos.y = PANEL_INIT_Y_POS;
		EntriesPanel.transform.localPosition = pos;

		Vector4 clipping = EntriesPanel.clipRange;
		clipping.y = PANEL_INIT_Y_CLIP;
		EntriesPanel.clipRange = clipping;
		
		UpdateLastY();
	}

	void LoadPage()
	{
		LoadPage(true);
	}

	void LoadPage(bool resetPagination)
	{
		if (resetPagination)
		{
			mStartRow = 0;
		}

		// Page 2 asks for rows starting at 20; mRows is how many rows are requested.
		int start = mStartRow * MAX_ENTRIES_PER_PAGE;
		// The board's enum name is sent as its id, and SetupEntries later compares it with the
		// result's Name.
		LeaderboardsManager.Get.LoadFilteredLeaderboard(string.Empty + mCurrentLeaderboardPage, start, mRows, mTimeScope, mFriendsOnly);
		// The pinned player row is filled at once from the locally known score; a player result in
		// the loaded board replaces it later.
		SetupPlayerEntry();
	}

	void Repaginate(bool moveUp)
	{
		// The previous page is clamped at 0. The next page has no upper limit here, and
		// SetupEntries steps back if that page comes back empty.
		if (moveUp)
		{
			mStartRow --;
			if (mStartRow < 0)
			{
				mStartRow = 0;
			}
		}
		else
		{
			mStartRow ++;
		}
		LoadPage(false);
	}

	public void FilteredLeaderboardsLoaded(Leaderboard newLeaderboard)
	{
		SetupEntries(newLeaderboard);
	}

	void SetupEntries(Leaderboard newLeaderboard)
	{
		// An empty page past the first undoes the step taken by Repaginate and leaves the current
		// rows shown.
		if (newLeaderboard.Results.Count == 0 && mStartRow > 0)
		{
			mStartRow --;
			return;
		}
		// Drops results for any board other than the one now selected, such as a late reply after
		// switching boards; a null Name is accepted.
		if (newLeaderboard.Name != null && newLeaderboard.Name != mCurrentLeaderboardPage.ToString())
		{
			return;
		}
		ClearEntries();

		LeaderboardEntry lr;
		bool isPlayer = false;
		for (int i = 0; i < newLeaderboard.Results.Count; i++)
		{
			LeaderboardResult result = newLeaderboard.Results[i];
			lr = InstantiateEntry(EntriesParent);
			Entries.Add(lr);
			// isPlayer is false for every listed row; SetupEntry mirrors the local player's listed
			// row into PlayerEntry by id.
			SetupEntry(lr, result, isPlayer);
			SetupEntryPosition(lr, i);
		}
		FillRemainingEntries();

		if (newLeaderboard.PlayerResult != null)
		{
			SetupEntry(PlayerEntry, newLeaderboard.PlayerResult.LeaderboardResult, true);
		}
		
		// Recomputed on each load from the final row count, filler rows included.
		mBottomDragY = Entries.Count * (ENTRY_HEIGHT-1);
		mBottomDragY -= 200f;
	}

	void FillRemainingEntries() {
		// Zero or negative when the page already fills the view, so no filler is made; 3 results
		// with a minimum of 5 add 2 hidden rows at indices 3 and 4.
		int numentries = mMinEntriesPerPage - Entries.Count;
		
		for (int i = 0; i < numentries; i++) {
			LeaderboardEntry lr = InstantiateEntry(EntriesParent);
			Entries.Add(lr);
			SetupEntryPosition(lr, Entries.Count-1);
			lr.HideAllSprites();
		}
	}

	void SetupEntryPosition(LeaderboardEntry lr, int entryNum)
	{
		// Rows stack downward 80 units apart, so index 2 sits at y -160.
		float yOffset = -80f*entryNum;
		Vector3 pos = new Vector3(0, yOffset, 0);
		lr.gameObject.transform.localPosition = pos;
	}

	void SetupEntry(LeaderboardEntry leaderboardEntry, string score, User user, int position, bool isPlayer)
	{
		leaderboardEntry.SetScoreLabel(score);
		// Positions below 1, such as the -1 used for the pinned player row, show "-".
		if (position < 1)
		{
			leaderboardEntry.SetPositionLabel("-");
		}
		else
		{
			leaderboardEntry.SetPositionLabel(string.Empty + position);
		}

		if (isPlayer == false)
		{
			// A listed row that belongs to the local player also refreshes the pinned row; the
			// nested call passes isPlayer true, so it does not recurse again.
			if(user.CalletorId == AuthenticationManager.Get.PlayerId)
			{
				SetupEntry(PlayerEntry, score, user, position, true);
			}
		}

		
		leaderboardEntry.SetUser(user);

		// The player highlight takes precedence over the medal colours.
		if (isPlayer)
		{
			leaderboardEntry.SetHighlightType(LeaderboardEntry.HighlightType.Player);
			return;
		}
		
		// Gold, silver and bronze go to positions 1, 2 and 3, as the board counts from 1.
		if (position == 1)
		{
			leaderboardEntry.SetHighlightType(LeaderboardEntry.HighlightType.Gold);
		}
		else if (position == 2)
		{
			leaderboardEntry.SetHighlightType(LeaderboardEntry.HighlightType.Silver);
		}
		else if (position == 3)
		{
			leaderboardEntry.SetHighlightType(LeaderboardEntry.HighlightType.Bronze);
		}
		else
		{
			leaderboardEntry.SetHighlightType(LeaderboardEntry.HighlightType.Off);
		}
	}
	
	void SetupEntry(LeaderboardEntry leaderboardEntry, LeaderboardResult result, bool isPlayer)
	{
		SetupEntry(leaderboardEntry, result.Score, result.User, result.Position, isPlayer);
	}

	void ClearEntries()
	{
		// Resetting first puts the panel back at its start position for the new set of rows.
		ResetPanelPosition();
		int i = 0;
		while (Entries.Count > 0)
		{
			GameObject deadObject = Entries[0].gameObject;
			Entries.RemoveAt(0);
			GameObject.Destroy(deadObject);
			i++;
		}
	}

	void UpdatePips()
	{
		// Walks MAX_ENTRIES_PER_PAGE indices, so Pips must hold at least ten slots; empty slots
		// are skipped, and the pip whose index equals the board's enum value shows as selected.
		for (int i = 0; i < MAX_ENTRIES_PER_PAGE; i++)
		{
			if (Pips[i] == null)
			{
				continue;
			}

			if (i == (int)mCurrentLeaderboardPage)
			{
				Pips[i].spriteName = mPipSelectedName;
			}
			else
			{
				Pips[i].spriteName = mPipUnselectedName;
			}
		}
	}

	void UpdateBoardName()
	{
		if (Title == null)
		{
			return;
		}
		// The board's enum value indexes LeaderboardTextNames to get the text key.
		string title = TextManager.Get.RequestText(LeaderboardsManager.LeaderboardTextNames[(int)mCurrentLeaderboardPage]);
		title = title.ToUpper();
		Title.text = title;
	}

	void SetupPlayerEntry()
	{
		string playerName = AuthenticationManager.Get.PlayerAlias;
		int score = LeaderboardsManager.Get.GetScore(mCurrentLeaderboardPage);
		string scoreString = "-";

		// A negative score means none is known, and it shows "-".
		if (score >= 0) {
			scoreString = score.ToString();
		}
		
		// -1 makes the pinned row show "-" as its position.
		int position = -1;

		string photoURL = AuthenticationManager.Get.PlayerPhoto;

		SetupEntry(PlayerEntry, scoreString, LocalUser, position, true);
	}

	// updates everything
	void UpdateSelection()
	{
		UpdatePips();
		UpdateBoardName();
		LoadPage();
	}

	// leaderboard
	LeaderboardEntry InstantiateEntry(GameObject newParent)
	{
		// Each row is a fresh copy of the LeaderboardEntry prefab loaded from Resources.
		GameObject newEntry = (GameObject)Instantiate(Resources.Load("LeaderboardEntry"));

		if (newParent != null)
		{
			newEntry.transform.parent = newParent.transform;
		}
		
		newEntry.transform.localPosition = Vector3.zero;
		// Reset after parenting so the row sits at its parent's origin at unit scale;
		// SetupEntryPosition moves it afterwards.
		newEntry.transform.localScale = Vector3.one;
		
		LeaderboardEntry newEntryLogic = newEntry.GetComponent<LeaderboardEntry>();
		return newEntryLogic;
	}

	// button functionality
	public void ButtonPageLeft()
	{
		// Wraps from the first board back to HACKER_WINS.
		mCurrentLeaderboardPage --;
		if (mCurrentLeaderboardPage < 0)
		{
			mCurrentLeaderboardPage = LeaderboardsManager.Leaderboards.HACKER_WINS;
		}
		UpdateSelection();
	}
	public void ButtonPageRight()
	{
		mCurrentLeaderboardPage ++;
		// Wraps to TOTAL_WINS once the value reaches MAX_ENTRIES_PER_PAGE.
		if ((int)mCurrentLeaderboardPage >= MAX_ENTRIES_PER_PAGE)
		{
			mCurrentLeaderboardPage = LeaderboardsManager.Leaderboards.TOTAL_WINS;
		}
		UpdateSelection();
	}
	public void ButtonTableDay()
	{
		// The time-scope buttons keep the current board and reload from the first page.
		mTimeScope = TimeScope.Today;
		LoadPage();
	}
	public void ButtonTableMonth()
	{
		mTimeScope = TimeScope.Month;
		LoadPage();
	}
	public void ButtonTableHistory()
	{
		mTimeScope = TimeScope.AllTime;
		LoadPage();
	}

	void GetFriendsOnlyFromWidget()
	{
		mFriendsOnly = FriendsCheckbox.isChecked;
	}

	public void ButtonFriendsOnly()
	{
		// Reloads from the first page with the checkbox's new state.
		GetFriendsOnlyFromWidget();
		LoadPage();
	}
}

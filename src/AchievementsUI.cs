/*
 * Builds the achievements menu as a two-column grid of AchievementEntry prefabs, one per
 * achievement type, plus total and points labels. Initialise loads the data, hides the question
 * mark and help button found in Awake, rebuilds the grid and totals, then marks new achievements
 * as seen; OnDisable shows those two objects again. While enabled it listens to
 * AchievementsUpdatedEvent and rebuilds everything on each update. mEntries holds the spawned rows
 * so each rebuild can destroy the previous ones first.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementsUI : Menu
{
	public UILabel AchievementsTotal = null;
	public UILabel Points = null;
	public GameObject EntriesContainer = null;

	private readonly string mQuestionMarkName = "QuestionMarkAnchorTopRight";
	private readonly string mHelpButtonName = "HelpButton";

	private GameObject mQuestionMark;
	private GameObject mHelpButton;
	
	private List<AchievementsEntry> mEntries = new List<AchievementsEntry>();
	private Vector2 OffsetRight = new Vector2(460f, 0f);
	private Vector2 OffsetDown = new Vector2(0f, -160f);

	protected override void Awake()
	{
		base.Awake();
		transform.localPosition = Vector3.zero;

		// Looked up once by name; OnDisable and Initialise use these without null checks, so both
		// objects must exist in the scene when Awake runs.
		mQuestionMark = GameObject.Find(mQuestionMarkName);
		mHelpButton = GameObject.Find(mHelpButtonName);
	}

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	public void OnEnable()
	{
		// With no AchievementsManager the menu gets no live updates.
		if (AchievementsManager.Get == null)
		{
			return;
		}
		
		AchievementsManager.Get.AchievementsUpdatedEvent += AchievementsUpdated;
	}

	public void OnDisable()
	{
		mQuestionMark.SetActive(true);
		mHelpButton.SetActive(true);
		
		if (AchievementsManager.Get == null)
		{
			return;
		}
		AchievementsManager.Get.AchievementsUpdatedEvent -= AchievementsUpdated;
	}

	AchievementsEntry InstantiateEntry(GameObject newParent)
	{
		// Loads the "AchievementEntry" prefab from Resources; position and scale are reset after
		// parenting so the row starts at the container origin at unit scale.
		GameObject go = (GameObject)Instantiate(Resources.Load("AchievementEntry"));
		if (newParent != null)
		{
			go.transform.parent = newParent.transform;
		}

		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		AchievementsEntry entry = go.GetComponent<AchievementsEntry>();
		return entry;
	}

	void SetEntryPosition(AchievementsEntry achievementsEntry)
	{
		// Uses the count before this entry is added, so the new row gets index n: column n % 2 and
		// row n / 2. For n = 3 that is one step right and one down, giving (460, -160).
		int count = mEntries.Count;
		int cDiv2int = count % 2;
		int dDiv2div = count / 2;

		Vector2 newPosition = Vector3.zero;
		newPosition += cDiv2int * OffsetRight;
		newPosition += dDiv2div * OffsetDown;

		achievementsEntry.transform.localPosition = newPosition;
	}

	void RemoveAllEntries()
	{
		GameObject go;
		int i = 0;
		while (mEntries.Count > 0)
		{
			go = mEntries[0].gameObject;
			mEntries.RemoveAt(0);
			Destroy(go);
			i++;
		}
	}

	void AddEmptyEntry(AchievementsManager.AchievementType type)
	{
		Achievement cheev = new Achievement();
		cheev.Name = type.ToString();
		AchievementsEntry entry = InstantiateEntry(EntriesContainer);
		SetupEntry(entry, type, cheev);
	}

	void AddEntry(AchievementsManager.AchievementType type, Achievement cheev)
	{
		AchievementsEntry entry = InstantiateEntry(EntriesContainer);
		SetupEntry(entry, type, cheev);
	}

	void SetupAllEntries()
	{
		RemoveAllEntries();
		// Types missing from this dictionary still get a row, built from a blank Achievement
		// carrying only the type's name.
		Dictionary<AchievementsManager.AchievementType, Achievement> existingAchievements = AchievementsManager.Get.AchievementsList;

		// Walks the enum from WIN_CODE_FINGER up to, but not including, the integer value 15.
		for (AchievementsManager.AchievementType i = AchievementsManager.AchievementType.WIN_CODE_FINGER; (int)i < 15; i++)
		{
			Achievement thisCheev;
			if (!existingAchievements.TryGetValue(i, out thisCheev))
			{
				AddEmptyEntry(i);
			}
			else
			{
				AddEntry(i, thisCheev);
			}
		}
	}

	void SetupEntry(AchievementsEntry UIEntry, AchievementsManager.AchievementType type, Achievement achievement)
	{
		UIEntry.Setup(type, achievement);
		// Positioning must come before Add, because SetEntryPosition reads mEntries.Count as the
		// new row's index.
		SetEntryPosition(UIEntry);
		mEntries.Add(UIEntry);
	}

	void SetupTotals()
	{
		int numAchievements = AchievementsManager.Get.GetNumAchievements();
		int totalAchievements = AchievementsManager.Get.GetTotalAchievements();
		AchievementsTotal.text = numAchievements + "/" + totalAchievements;
		int pts = AchievementsManager.Get.GetPoints();
		Points.text = string.Empty + pts;
	}

	public override void Initialise()
	{
		AchievementsManager.Get.LoadIfNeverLoaded();
		mQuestionMark.SetActive(false);
		mHelpButton.SetActive(false);
		
		SetupAllEntries();
		SetupTotals();
		// Marked as seen only after SetupAllEntries, so the rows just built still read the new
		// flags and show their badges; AchievementsUpdated never clears them.
		HakitsuManager.Get.SeenAllNewAchievements();
	}

	/// <summary>
	/// Rebuilds the rows and refreshes the totals labels.
	/// </summary>
	public void AchievementsUpdated()
	{
		SetupAllEntries();
		SetupTotals();
	}
}

/*
 * Moves one shared selection marker onto the selected bot and runs each bot's health bar.
 * SetSelected stores this icon and its bot in static fields, recomputes the bot's final position
 * and direction, places the marker and tints it. LateUpdate keeps placing the marker while this
 * instance is the selected one. Start freezes the "health" clip so it can be scrubbed. Each
 * LateUpdate then eases the health value, sets the clip time, turns the bar toward the selected
 * camera and tints its marks. SetBotModel must be called before the bar updates.
 */
using UnityEngine;
using System.Collections.Generic;

public class SelectionIcon : CalletorBehaviour
{
    public const string ANCHOR_NAME = "code_floor";
    public const string SELECTION_MODEL_NAME = "code_floor/SelectionIconNew";
    public const string SELECTION_MODEL_NAME_SELECTED = "team_colour_active";
    public const string SELECTION_MODEL_NAME_UNSELECTED = "team_colour_inactive";
    private static SelectionIcon sCurrentlySelected = null;
	private static BotState sCurrentBot = null;
	public GameObject HealthBar;
    private static GameObject sSelectionIconSelected;
    private BotState mBot;
    private List<Renderer> mGraphMarks = new List<Renderer>();
    private float mLastHealthNormalised = -1f;
    private static readonly Color COLOUR_TINT_PLAYER = new Color(0f, 1f, 1f, 1f);
    private static readonly Color COLOUR_TINT_ENEMY = new Color(1f, 0f, 0f, 1f);
    private static readonly Color HEALTH_COLOUR_FULL = new Color(50f / 255f, 99f / 255f, 255f / 255f, 184f / 255f);
    private static readonly Color HEALTH_COLOUR_EMPTY = new Color(1f, 0, 0, 184f / 255f);

    // THIS is not loaded at the start of the scene ...
    public static void ActivateSelectionIcon()
    {
		GetSelectionIcon().SetActive(true);
    }

    public static void DeactivateSelectionIcon()
    {
		GetSelectionIcon().SetActive(false);
    }

    public static GameObject GetSelectionIcon()
    {
        if (sSelectionIconSelected == null)
        {
			// GameObject.Find only returns active objects, so this stays null if the marker is
			// inactive. Later calls retry while the cache is null.
			sSelectionIconSelected = GameObject.Find("SelectionIcon/Direction_Selection_Icon/selection_icon");
        }

        return sSelectionIconSelected;
    }


    private void UpdateDirAndPos(bool isPlayer)
    {

		// With CodeFinger on for the player, the marker shows where the bot will end up rather
		// than where it stands.
		if(isPlayer && DojoManager.Get.CodeFinger)
		{
			Vector2 finalPos = sCurrentBot.FinalPosition;
			Vector3 newPos = DojoGraphicsManager.Get.GridToWorldSpace(finalPos);
			newPos.y = transform.position.y;

			// Each step of direction difference is a quarter turn. For example, facing 3 with
			// final 1 gives (3-1)*90 = 180 degrees on top of the 180 flip.
			int angleOffset = ( (int)sCurrentBot.FacingDirection - (int)sCurrentBot.FinalDir ) * 90;


			GetSelectionIcon().transform.position = newPos;
			GetSelectionIcon().transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles +  new Vector3 (0f, 180f + angleOffset, 0f)); 
		}
		else
		{
			
			GetSelectionIcon().transform.position = transform.position; 
			GetSelectionIcon().transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles +  new Vector3 (0f, 180f, 0f));          
		}

    }


	public void SetSelected ( BotState bot, bool isPlayer)
	{
		// These fields are static, so selecting another icon replaces this one as the marker's
		// owner.
		sCurrentlySelected = this;

        sCurrentBot = bot;

		sCurrentBot.RecomputeFinalPosAndDir();

		UpdateDirAndPos(isPlayer);

		if(isPlayer)
		{
		   // This reads the cached field directly; UpdateDirAndPos has just filled it through
		   // GetSelectionIcon.
		   sSelectionIconSelected.renderer.material.SetColor("_TintColor", COLOUR_TINT_PLAYER);
		}
		else
		{
           sSelectionIconSelected.renderer.material.SetColor("_TintColor", COLOUR_TINT_ENEMY);
		}

	}

    void Start()
    {
		HealthBar.animation["health"].time = 0f;
		// Speed 0 stops the clip from advancing, so normalizedTime works as a manually set gauge
		// position.
		HealthBar.animation["health"].speed = 0f;
		sSelectionIconSelected = GetSelectionIcon();

		foreach(Transform tr in HealthBar.transform)
		{
			// Skips this object's own transform if it is a child of the bar.
			if(tr == transform)
			continue;

			Renderer rend = tr.GetComponent<Renderer>();
			if(rend == null)
			continue;

			mGraphMarks.Add(rend);
			// Marks stay hidden until UpdateColour first enables them.
			rend.enabled = false;
			
		}

    }

    void Update()
    {
    }



    void LateUpdate()
    {
        UpdateHealthBar();
        if (this == sCurrentlySelected)
        {
			// Player or enemy is decided again each frame from the current player id.
			UpdateDirAndPos(sCurrentBot.Player == DojoManager.Get.CurrentPlayerId);
        }
		
    }

    public void SetBotModel(BotState newBot)
    {
        mBot = newBot;
    }

    void UpdateHealthNormalised()
    {
        float target = (float)mBot.CurrentHealth / (float)mBot.MaxHealth;
        // The -1 sentinel marks the first sample, so the bar jumps straight to its value instead
        // of easing up from empty.
        if (mLastHealthNormalised == -1f)
        {
            mLastHealthNormalised = target;
        }
        else
        {
            // Each frame covers a quarter of the remaining gap. For example, going from 1.0 toward
            // 0.5 gives 0.875, then 0.78125.
            mLastHealthNormalised = Mathf.Lerp(mLastHealthNormalised, target, 0.25f);

        }
    }

    private void UpdateHealthBar()
    {
        if (mBot == null)
        {
            return;
        }

		if(!HealthBar.activeSelf)
		{
			return;
		}

        UpdateHealthNormalised();

		HealthBar.animation["health"].normalizedTime = mLastHealthNormalised;
		
		Vector3 angle = HealthBar.transform.rotation.eulerAngles;

        // Without a camera manager, the gauge time is still set, but rotation and colouring are
        // skipped.
        if (DojoCameraManager.Get() == null)  //< This is just a fix for menu, bu it has nothing to do with health bars !!!
        {
            return;
        }
		Camera currentCam = DojoCameraManager.Get().GetSelectedCam();
		if(currentCam != null)
		{
			// Uses the camera's yaw plus 180 so the bar faces the camera. The bar's own x and z
			// angles are kept.
			angle.y = currentCam.transform.rotation.eulerAngles.y + 180f;
			HealthBar.transform.rotation = Quaternion.Euler(angle);
		}

		UpdateColour();
	
    }

	public void HideHealthBar()
	{
		foreach(Renderer gm in mGraphMarks)
		{
			gm.enabled = false;
		}
	}

	void UpdateColour()
	{
		// Blends from red when empty to blue when full. At 0.5 it gives the midpoint colour.
		Color healthColour = Color.Lerp(HEALTH_COLOUR_EMPTY, HEALTH_COLOUR_FULL, mLastHealthNormalised);
		
		foreach(Renderer gm in mGraphMarks)
		{
			gm.material.SetColor("_TintColor" , healthColour);
			// Marks are re-enabled every frame that gets this far, so HideHealthBar only lasts
			// until the next such LateUpdate.
			gm.enabled = true;
		}
	}
}

/*
 * Places a shared core selection marker over this core and shows or hides it. The marker is found
 * once by path and cached in a static field. It is turned a half turn for cores off grid row 0 and
 * tinted cyan for the player or red otherwise.
 */
using UnityEngine;

public class SelectionIconCore : CalletorBehaviour
{
    public const string SELECTION_MODEL_NAME = "SelectionIconNew";
    public const string SELECTION_MODEL_NAME_SELECTED = "team_colour_active";
    public const string SELECTION_MODEL_NAME_UNSELECTED = "team_colour_inactive";
    private static readonly Color COLOUR_TINT_PLAYER = new Color(0f, 1f, 1f, 1f);
	private static readonly Color COLOUR_TINT_ENEMY = new Color(1f, 0f, 0f, 1f);  //Red
    private static GameObject SelectionIconSelected;
    private float mfRotation;
	private PlayerCore mCore;
    private bool mMustHide = true;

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
        if (SelectionIconSelected == null)
        {
            SelectionIconSelected = GameObject.Find("SelectionIcon/Core_Selection_Icon/selection_icon_core");
        }

        return SelectionIconSelected;
    }

    public void ShowAll(bool show)
    {
        mMustHide = false;
    }

    public void Reset()
    {
    }

    public void InitForDojo()
    {
        mMustHide = false;
    }

    public void SetSelected(bool isSelected, bool isPlayer)
    {

        // mfRotation starts at 0. Here it is set to a half turn when the core's grid row is not 0.
        if (mCore.GridPosition.y != 0)
        {
            mfRotation = 180.0f;
        }

        // This expects the static cache to be filled already, for example by an earlier
        // GetSelectionIcon call.
        SelectionIconSelected.transform.position = this.transform.position;
        SelectionIconSelected.transform.rotation = Quaternion.Euler(0f, mfRotation, 0f);
		if(isSelected)
		{
            if (isPlayer)
            {
                SelectionIconSelected.renderer.material.SetColor("_TintColor", COLOUR_TINT_PLAYER);
            }
            else
            {
                SelectionIconSelected.renderer.material.SetColor("_TintColor", COLOUR_TINT_ENEMY);
            }

		    ActivateSelectionIcon();	
		}
		else
		{
		    DeactivateSelectionIcon();
		}

	}

    public static bool VectorsRoughlyEqual(Vector3 a, Vector3 b)
    {
        // Compares the vectors component by component and is true only if all three axes are
        // approximately equal.
        return Mathf.Approximately(a.x, b.x)
            && Mathf.Approximately(a.y, b.y)
            && Mathf.Approximately(a.z, b.z);
    }

    void Update()
    {
        // mMustHide starts true, so the first Update clears it unless InitForDojo or ShowAll has
        // already done so.
        if(mMustHide)
        {
            ShowAll(false);
            mMustHide = false;
        }
    }

    /// <summary>
    /// Must be called before SetSelected, which reads this core's grid position.
    /// </summary>
    public void SetCoreModel(PlayerCore newCore)
    {
		mCore = newCore;
    }
}

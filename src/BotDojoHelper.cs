/*
 * Gives a bot object access to the camera points under its "BotCams" child and turns each into a
 * named DojoCamera once the bot's state is known. Awake looks up the five children by path, Start
 * adds a DojoCamera to each and names it from BotState.BotName, and FetchHeelCamGmObject hands out
 * one of the four heel points. A static helper maps a FacingDir to a one-tile step on the board.
 */
using UnityEngine;

public class BotDojoHelper : CalletorBehaviour
{
    #region Enums
    public enum HeelCamType
    {
        Front,
        back,
        Left,
        Right,
    };
    #endregion

    #region private members
    GameObject mHeelCamFront = null;
    GameObject mHeelCamBack = null;
    GameObject mHeelCamLeft = null;
    GameObject mHeelCamRight = null;
    GameObject mShoulderCam = null;
    #endregion

    #region public properties
    /// <summary>
    /// The bot state these components and this game object belongs too
    /// </summary>
    public BotState BotState { get; set; }
    #endregion

    #region Monobehavior
    protected override void Awake()
    {
        base.Awake();

        // Each path must exist under this object; a missing child makes FindChild return null and
        // the .gameObject access throw here.
        mHeelCamFront = transform.FindChild("BotCams/heel_cam").gameObject;
        mHeelCamBack = transform.FindChild("BotCams/heel_cam_back").gameObject;
        mHeelCamLeft = transform.FindChild("BotCams/heel_cam_left").gameObject;
        mHeelCamRight = transform.FindChild("BotCams/heel_cam_right").gameObject;
        mShoulderCam = transform.FindChild("BotCams/shoulder_cam").gameObject;
    }

    // Use this for initialization
    void Start()
    {
        // BotState must be assigned between Awake and Start, because Init reads BotState.BotName.
        Init();
    }
    #endregion

    #region static function

    /// <summary>
    /// Gives the one-tile step for a facing, so XNegative gives (-1, 0); any value outside the four
    /// cases gives a zero vector.
    /// </summary>
    public static Vector2 ConvertFacingToVector2(FacingDir facingDirection)
    {
        switch (facingDirection)
        {
            case FacingDir.YPositive:
                return new Vector2(0, 1);

            case FacingDir.XNegative:
                return new Vector2(-1, 0);

            case FacingDir.YNegative:
                return new Vector2(0, -1);

            case FacingDir.XPositive:
                return new Vector2(1, 0);

            default:
                return Vector2.zero;
        }
    }
    #endregion

    #region Helper Functions

    public GameObject FetchHeelCamGmObject(HeelCamType pType = HeelCamType.Front)
    {
        // Front is both the default argument and the fallback for values outside the four cases.
        GameObject rGO = mHeelCamFront;
        switch (pType)
        {
            case HeelCamType.Front:
                rGO = mHeelCamFront;
                break;
            case HeelCamType.back:
                rGO = mHeelCamBack;
                break;
            case HeelCamType.Left:
                rGO = mHeelCamLeft;
                break;
            case HeelCamType.Right:
                rGO = mHeelCamRight;
                break;
            default:
                break;
        }
        return rGO;
    }

    /// <summary>
    /// helper for Start
    /// </summary>
    private void Init()
    {
        DojoCamera lDojoCam = mShoulderCam.AddComponent<DojoCamera>();
        lDojoCam.NameOfCamera = BotState.BotName + " Cam";

        DojoCamera lHCDojoCamFront = mHeelCamFront.AddComponent<DojoCamera>();
        // All four heel cameras get the same display name, so only the shoulder camera's name is
        // distinct for a bot.
        lHCDojoCamFront.NameOfCamera = BotState.BotName + " Heel Cam";

        DojoCamera lHCDojoCamBack = mHeelCamBack.AddComponent<DojoCamera>();
        lHCDojoCamBack.NameOfCamera = BotState.BotName + " Heel Cam";

        DojoCamera lHCDojoCamLeft = mHeelCamLeft.AddComponent<DojoCamera>();
        lHCDojoCamLeft.NameOfCamera = BotState.BotName + " Heel Cam";

        DojoCamera lHCDojoCamRight = mHeelCamRight.AddComponent<DojoCamera>();
        lHCDojoCamRight.NameOfCamera = BotState.BotName + " Heel Cam";
    }

    #endregion
}

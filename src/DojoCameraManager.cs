using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Switches the Dojo scene between its cameras: the named cameras that register themselves
/// (DojoCamera), the heel cameras under each bot model's BotCams child and the hack cameras inside
/// the two core models. Only one of them is switched on at a time.
/// </summary>
public class DojoCameraManager : CalletorBehaviour
{
    public enum CoreCameraType
    {
        Player,
        Opponent
    }

    private const string cSpectatorCamName = "Spectator Cam";
    private const string cBotCamsName = "BotCams";

    private static DojoCameraManager sInstance = null;

    private List<DojoCamera> mCameras = new List<DojoCamera>();
    private Dictionary<DojoCamera, Vector3> mStartPositions = new Dictionary<DojoCamera, Vector3>();
    private Dictionary<DojoCamera, Quaternion> mStartRotations = new Dictionary<DojoCamera, Quaternion>();
    private GameObject[] mCoreModels = new GameObject[2];

    // The game object switched on last and its camera (a heel or core camera included), and the
    // camera of the last registered camera chosen by mode.
    private GameObject mActiveObject;
    private Camera mActiveCam;
    private Camera mSelectedCam;

    // Set while help points are shown over the keyboard-down view; mode changes wait until the
    // inputs are unlocked, so the hotspots stay on a known view.
    private bool mInputsLocked;

    public static DojoCameraManager Get()
    {
        return sInstance;
    }

    protected override void Awake()
    {
        base.Awake();
        sInstance = this;
    }

    public void AddNewCamera(DojoCamera cam)
    {
        if (cam == null || mCameras.Contains(cam))
        {
            return;
        }

        mCameras.Add(cam);
        mStartPositions[cam] = cam.transform.localPosition;
        mStartRotations[cam] = cam.transform.localRotation;
    }

    public void ActivateModeUserSelectable(string cameraName)
    {
        if (mInputsLocked)
        {
            return;
        }

        DojoCamera cam = FindCamera(cameraName);
        if (cam != null)
        {
            SelectCamera(cam);
        }
    }

    public void ActivateSpectatorCam()
    {
        ActivateModeUserSelectable(cSpectatorCamName);
    }

    public void ActivateModeCodeCustomisation()
    {
        DojoCamera cam = FindCamera(DojoCamera.CamType.KeyboardDown);
        if (cam != null)
        {
            SelectCamera(cam);
        }
    }

    public void ResetCamToKeyBoardDownCamAndPosition()
    {
        DojoCamera cam = FindCamera(DojoCamera.CamType.KeyboardDown);
        if (cam != null)
        {
            cam.transform.localPosition = mStartPositions[cam];
            cam.transform.localRotation = mStartRotations[cam];
            SelectCamera(cam);
        }

        mInputsLocked = true;
    }

    public void UnLockInputs()
    {
        mInputsLocked = false;
    }

    /// <summary>
    /// The index picks a child of the bot model's BotCams; an index past the last child takes the
    /// last one.
    /// </summary>
    public void ActivateModeHeelCam(BotState bot, int index)
    {
        GameObject model = bot.GetBotModel();
        if (model == null)
        {
            return;
        }

        Transform botCams = model.transform.FindChild(cBotCamsName);
        if (botCams == null || botCams.childCount == 0)
        {
            return;
        }

        if (index < 0)
        {
            index = 0;
        }
        else if (index >= botCams.childCount)
        {
            index = botCams.childCount - 1;
        }
        GameObject heelCam = botCams.GetChild(index).gameObject;
        SwitchTo(heelCam, heelCam.GetComponent<Camera>());
    }

    public void SetCoreCam(GameObject coreModel, CoreCameraType type)
    {
        mCoreModels[(int)type] = coreModel;
    }

    /// <summary>
    /// Switches to the camera inside the core model given for this type and returns its animation,
    /// which plays the hack shot; null when that core has no camera.
    /// </summary>
    public Animation ActivateCoreHackCamera(CoreCameraType type)
    {
        GameObject coreModel = mCoreModels[(int)type];
        if (coreModel == null)
        {
            return null;
        }

        Camera[] cams = coreModel.GetComponentsInChildren<Camera>(true);
        if (cams.Length == 0)
        {
            return null;
        }

        SwitchTo(cams[0].gameObject, cams[0]);
        return cams[0].animation;
    }

    // Before the first switch the scene's main camera is the one that renders.
    public Camera FetchActiveCamera()
    {
        return (mActiveCam != null) ? mActiveCam : Camera.main;
    }

    public Camera GetSelectedCam()
    {
        return (mSelectedCam != null) ? mSelectedCam : Camera.main;
    }

    private DojoCamera FindCamera(string cameraName)
    {
        foreach (DojoCamera cam in mCameras)
        {
            if (cam != null && cam.FetchName() == cameraName)
            {
                return cam;
            }
        }
        return null;
    }

    private DojoCamera FindCamera(DojoCamera.CamType type)
    {
        foreach (DojoCamera cam in mCameras)
        {
            if (cam != null && cam.Type == type)
            {
                return cam;
            }
        }
        return null;
    }

    private void SelectCamera(DojoCamera cam)
    {
        Camera camera = cam.GetComponent<Camera>();
        SwitchTo(cam.gameObject, camera);
        mSelectedCam = camera;
    }

    private void SwitchTo(GameObject camObject, Camera camera)
    {
        if (mActiveObject != null && mActiveObject != camObject)
        {
            mActiveObject.SetActive(false);
        }

        camObject.SetActive(true);
        mActiveObject = camObject;
        mActiveCam = camera;
    }
}

/*
 * Runs a front-facing webcam preview on this object's renderer and reads and writes the player
 * photo PNG in persistent data. StartCam only arms a half-second timer; Update counts it down and
 * then calls DoStartCam, which plays the camera texture and shows the renderer. While the preview
 * is visible, Update also turns the object to follow the camera's reported rotation. The static
 * helpers copy a photo into the same file from the profile photo path or a camera-roll path, load
 * it into a Texture2D, or save a texture as PNG.
 */
using UnityEngine;
using System.IO;

public class PhotoManager : MonoBehaviour
{

    public const string PHOTO_FILENAME = "PlayerPhoto.png";

    private const float TIMER_MAX = 0.5f;

    /// <summary>
    /// The requested capture size, passed to the WebCamTexture constructor in Start.
    /// </summary>
    private int TEXTURE_WIDTH = 512;
    private int TEXTURE_HEIGHT = 384;

    float mPhotoTimer;

    private string frontFacingName;

    private static PhotoManager mInst;
    public static PhotoManager Get()
    {
        return mInst;
    }

    private Quaternion baseRotation;
    /// <summary>
    /// The last applied videoRotationAngle in degrees, reset to 0 each time the camera starts.
    /// </summary>
    private int PhotoRotation = 0;
    
    private void Awake()
    {
        mInst = this;
    }

    void Start()
    {

        WebCamDevice[] devices = WebCamTexture.devices;

        // If several cameras face the front, the last one wins. If none does, frontFacingName
        // stays null.
        for (var i = 0; i < devices.Length; i++)
        {
            if (devices[i].isFrontFacing)
            {
                frontFacingName = devices[i].name;
            }
        }
        renderer.material.mainTexture = new WebCamTexture(frontFacingName, TEXTURE_WIDTH, TEXTURE_HEIGHT);

        renderer.enabled = false;

    }

    public void StartCam()
    {
        // Delays the camera start by TIMER_MAX seconds; calling it again restarts the wait.
        mPhotoTimer = TIMER_MAX;
    }

    public void DoStartCam()
    {
        WebCamTexture rTex = (WebCamTexture)renderer.material.mainTexture;
        rTex.Play();

        PhotoRotation = 0;
        // The base orientation that the device's rotation angle is applied on top of.
        baseRotation = Quaternion.Euler(new Vector3(90, 180, 0));

        renderer.enabled = true;
    }

    public void StopCam()
    {
        renderer.enabled = false;

        WebCamTexture tex = (WebCamTexture)renderer.material.mainTexture;
        tex.Stop();
    }

    // Update is called once per frame
    void Update()
    {
        if (renderer.enabled == true)
        {
            WebCamTexture tex = (WebCamTexture)renderer.material.mainTexture;
            if (tex.videoRotationAngle != PhotoRotation)
            {
                Debug.Log("Rotating");
                // For example, an angle of 90 adds a quarter turn about Vector3.up after the base
                // rotation.
                this.transform.rotation = baseRotation * Quaternion.AngleAxis(tex.videoRotationAngle, Vector3.up);
                PhotoRotation = tex.videoRotationAngle;
            }
        }

        if (mPhotoTimer > 0f)
        {

            mPhotoTimer -= Time.deltaTime;

            // Clamped to 0 so the countdown stops and DoStartCam runs once.
            if (mPhotoTimer <= 0f)
            {
                mPhotoTimer = 0f;

                DoStartCam();
            }
        }


    }
    public void DeletePhoto()
    {
        System.IO.File.Delete(GetPhotoPathName());
    }

    public void SaveToCameraRoll()
    {
        EtcManager.Get.SaveImageToPhotoAlbum(GetPhotoPathName());
    }


    static string GetPhotoPathName()
    {
        string imageDest = Application.persistentDataPath + "/" + PHOTO_FILENAME;

        return imageDest;
    }

    public static Texture2D LoadImage()
    {
        Texture2D texture = LoadImageFromPath(GetPhotoPathName());

        return texture;
    }

    public static Texture2D LoadImageFromPath(string pathName)
    {
        // A missing file gives null. Otherwise the 4x4 texture is resized to the image's own size
        // when LoadImage decodes the bytes.
        if (File.Exists(pathName) == false)
        {
            return null;
        }


        FileStream fileStream = new FileStream(pathName, FileMode.Open, FileAccess.Read);
        Texture2D texture = new Texture2D(4, 4);
        byte[] byteData = new byte[fileStream.Length];
        fileStream.Read(byteData, 0, (int)fileStream.Length);
        fileStream.Close();
        texture.LoadImage(byteData);
        return texture;
    }

    public static void SaveTextureToFile(Texture2D texture, string pathName)
    {
        if (texture == null)
        {
            return;
        }

        byte[] byteData = texture.EncodeToPNG();
        // FileMode.Create replaces any existing file with the PNG bytes.
        FileStream fileStream = File.Open(pathName, FileMode.Create);
        BinaryWriter binaryWriter = new BinaryWriter(fileStream);
        binaryWriter.Write(byteData);
        fileStream.Close();
    }
    public static void GetPhotoFromGameCenter()
    {
        string url = AuthenticationManager.Get.PlayerPhoto;
        // The old photo is deleted first because File.Copy without overwrite throws if the target
        // exists.
        if (System.IO.File.Exists(GetPhotoPathName()))
        {
            System.IO.File.Delete(GetPhotoPathName());
        }
        File.Copy(url, GetPhotoPathName());
    }
    public static bool GotPhotoFromGameCenter()
    {
        string url = AuthenticationManager.Get.PlayerPhoto;
        if (System.IO.File.Exists(url) == false)
        {
            return false;
        }
        return true;
    }
    public static void LoadImageFromCameraRoll(string pathName)
    {
        // Overwrite is allowed here. The copy is then passed to ResizeImageAtPath with 256 by 256.
        File.Copy(pathName, GetPhotoPathName(), true);

        EtcManager.Get.ResizeImageAtPath(GetPhotoPathName(), 256f, 256f);

    }

}

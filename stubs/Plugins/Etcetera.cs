// Stand-in for the Etcetera Android plug-in: EtceteraAndroid (photo, review and mail prompts) and EtceteraAndroidManager (its events).
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Off a device there is no camera, album, gallery, store page or mail app: prompts are cancelled
/// and nothing is shown.
/// </summary>
public static class EtceteraAndroid
{
    public static void askForReviewNow(string title, string message, bool isAmazonAppStore)
    {
    }

    public static void askForReview(int launchesUntilPrompt, int hoursUntilFirstPrompt, int hoursBetweenPrompts, string title, string message, bool isAmazonAppStore)
    {
    }

    public static void showEmailComposer(string toAddress, string subject, string text, bool isHTML)
    {
    }

    /// <summary>
    /// There is no gallery to save into, so this fails.
    /// </summary>
    public static bool saveImageToGallery(string pathToPhoto, string title)
    {
        return false;
    }

    /// <summary>
    /// Reads the width and height from a PNG file's header; zero for a missing or other file.
    /// </summary>
    public static Vector2 getImageSizeAtPath(string filePath)
    {
        if (!File.Exists(filePath))
            return Vector2.zero;

        byte[] head = new byte[24];
        int read;
        using (FileStream file = File.OpenRead(filePath))
        {
            read = file.Read(head, 0, head.Length);
        }
        if (read < head.Length || head[0] != 0x89 || head[1] != 'P' || head[2] != 'N' || head[3] != 'G')
            return Vector2.zero;

        int width = (head[16] << 24) | (head[17] << 16) | (head[18] << 8) | head[19];
        int height = (head[20] << 24) | (head[21] << 16) | (head[22] << 8) | head[23];
        return new Vector2(width, height);
    }

    /// <summary>
    /// Leaves the image as it is: there is no image codec here to rescale it with.
    /// </summary>
    public static void scaleImageAtPath(string filePath, float scale)
    {
    }

    /// <summary>
    /// No camera: the prompt is cancelled on the next frame, as the picker answers after the call.
    /// </summary>
    public static void promptToTakePhoto(string name)
    {
        EtceteraAnswer.Later(EtceteraAndroidManager.OnPhotoChooserCancelled);
    }

    /// <summary>
    /// No album: the prompt is cancelled on the next frame.
    /// </summary>
    public static void promptForPictureFromAlbum(string name)
    {
        EtceteraAnswer.Later(EtceteraAndroidManager.OnAlbumChooserCancelled);
    }
}

/// <summary>
/// Raises a prompt's answer in its first Update, then goes.
/// </summary>
public class EtceteraAnswer : MonoBehaviour
{
    Action mAnswer;

    public static void Later(Action answer)
    {
        new GameObject("EtceteraAnswer").AddComponent<EtceteraAnswer>().mAnswer = answer;
    }

    void Update()
    {
        Destroy(gameObject);
        mAnswer();
    }
}

/// <summary>
/// The Succeeded events are never raised: no photo can be taken or chosen off a device.
/// </summary>
public static class EtceteraAndroidManager
{
    public static event Action<string> photoChooserSucceededEvent;
    public static event Action photoChooserCancelledEvent;
    public static event Action<string> albumChooserSucceededEvent;
    public static event Action albumChooserCancelledEvent;

    internal static void OnPhotoChooserCancelled()
    {
        if (photoChooserCancelledEvent != null)
            photoChooserCancelledEvent();
    }

    internal static void OnAlbumChooserCancelled()
    {
        if (albumChooserCancelledEvent != null)
            albumChooserCancelledEvent();
    }
}

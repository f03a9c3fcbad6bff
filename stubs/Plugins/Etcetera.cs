// Stand-in for the Etcetera Android plug-in: EtceteraAndroid (photo, review and mail prompts) and EtceteraAndroidManager (its events).
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Off a device there is no camera, album, store page or mail app: the photo prompts answer with the
/// image file named by GAME_PHOTO_FILE, and are cancelled without it; nothing else is shown (the mail
/// composer's contents and the store review asked for are kept).
/// </summary>
public static class EtceteraAndroid
{
    // The mail composer last asked for (address, subject, text), for a test to read.
    public static string[] Mail;

    // The store review last asked for at once (title, message), for a test to read.
    public static string[] Review;

    public static void askForReviewNow(string title, string message, bool isAmazonAppStore)
    {
        Review = new[] { title, message };
    }

    public static void askForReview(int launchesUntilPrompt, int hoursUntilFirstPrompt, int hoursBetweenPrompts, string title, string message, bool isAmazonAppStore)
    {
    }

    public static void showEmailComposer(string toAddress, string subject, string text, bool isHTML)
    {
        Mail = new[] { toAddress, subject, text };
    }

    /// <summary>
    /// The gallery keeps the file where it is: saving succeeds when the file is there.
    /// </summary>
    public static bool saveImageToGallery(string pathToPhoto, string title)
    {
        return File.Exists(pathToPhoto);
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
    /// The photo is the GAME_PHOTO_FILE image, given on the next frame as the picker answers after
    /// the call; without the setting the prompt is cancelled.
    /// </summary>
    public static void promptToTakePhoto(string name)
    {
        AnswerWithPhoto(EtceteraAndroidManager.OnPhotoChooserSucceeded, EtceteraAndroidManager.OnPhotoChooserCancelled);
    }

    /// <summary>
    /// The picture chosen from the album is the GAME_PHOTO_FILE image, on the next frame.
    /// </summary>
    public static void promptForPictureFromAlbum(string name)
    {
        AnswerWithPhoto(EtceteraAndroidManager.OnAlbumChooserSucceeded, EtceteraAndroidManager.OnAlbumChooserCancelled);
    }

    private static void AnswerWithPhoto(Action<string> chosen, Action cancelled)
    {
        string photo = Environment.GetEnvironmentVariable("GAME_PHOTO_FILE");
        EtceteraAnswer.Later(string.IsNullOrEmpty(photo) ? cancelled : () => chosen(photo));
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

public static class EtceteraAndroidManager
{
    public static event Action<string> photoChooserSucceededEvent;
    public static event Action photoChooserCancelledEvent;
    public static event Action<string> albumChooserSucceededEvent;
    public static event Action albumChooserCancelledEvent;

    internal static void OnPhotoChooserSucceeded(string path)
    {
        if (photoChooserSucceededEvent != null)
            photoChooserSucceededEvent(path);
    }

    internal static void OnAlbumChooserSucceeded(string path)
    {
        if (albumChooserSucceededEvent != null)
            albumChooserSucceededEvent(path);
    }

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

/*
 * Exposes platform photo, review and mail features through one instance, reached by Get, that
 * forwards every call and event subscription to an IXPlatformEtc created in Awake. Awake must run
 * before anyone subscribes: the event accessors hand handlers straight to that interface, and a
 * handler added while it is null is dropped, not queued. OnEnable and OnDisable attach and detach
 * the interface's own event hooks for the live instance only. Photo and album prompts return
 * nothing and report their outcome only through the events.
 */
using System;
using UnityEngine;

/// <summary>
/// Persistent singleton over the platform's photo, review and mail features. On a device it
/// forwards to AndroidEtc; off a device there is no implementation, so the events are never
/// raised, the prompts do nothing and no mail composer is available.
/// </summary>
public class EtcManager : CalletorBehaviour
{
    /// <summary>
    /// This nested delegate hides System.EventHandler inside the class, so
    /// LoadImageFromAlbumCancelled and SaveImageToPhotoAlbumSucceeded use this type, not the
    /// framework one.
    /// </summary>
    public delegate void EventHandler(object sender, EventArgs e);
    public delegate void ImagePickerChoseImageEventHandler(object sender, ImagePickerChoseImageEventArgs e);
    public delegate void SaveImageToPhotoAlbumFailedEventHandler(object sender, EventArgsMessage e);

    public enum PhotoPromptType
    {
        Album,
        CameraAndAlbum
    }

    #region Singleton

    private static EtcManager mInstance = null;
    private IXPlatformEtc mInterface;

    public static EtcManager Get
    {
        get { return mInstance; }
    }

    #endregion

    #region Events
    /// <summary>
    /// Forwarded to mInterface; without one (off a device) a subscription is dropped.
    /// </summary>
    public event ImagePickerChoseImageEventHandler ImagePickerChoseImage
    {
        add { if (mInterface != null) mInterface.ImagePickerChoseImage += value; }
        remove { if (mInterface != null) mInterface.ImagePickerChoseImage -= value; }
    }

    /// <summary>
    /// Takes a parameterless Action, unlike LoadImageFromAlbumCancelled, so a handler written for
    /// one cancel event cannot be attached to the other.
    /// </summary>
    public event Action ImagePickerCancelled
    {
        add { if (mInterface != null) mInterface.ImagePickerCancelled += value; }
        remove { if (mInterface != null) mInterface.ImagePickerCancelled -= value; }
    }

    public event ImagePickerChoseImageEventHandler LoadImageFromAlbum
    {
        add { if (mInterface != null) mInterface.LoadImageFromAlbum += value; }
        remove { if (mInterface != null) mInterface.LoadImageFromAlbum -= value; }
    }

    public event EventHandler LoadImageFromAlbumCancelled
    {
        add { if (mInterface != null) mInterface.LoadImageFromAlbumCancelled += value; }
        remove { if (mInterface != null) mInterface.LoadImageFromAlbumCancelled -= value; }
    }

    public event EventHandler SaveImageToPhotoAlbumSucceeded
    {
        add { if (mInterface != null) mInterface.SaveImageToPhotoAlbumSucceeded += value; }
        remove { if (mInterface != null) mInterface.SaveImageToPhotoAlbumSucceeded -= value; }
    }

    public event SaveImageToPhotoAlbumFailedEventHandler SaveImageToPhotoAlbumFailed
    {
        add { if (mInterface != null) mInterface.SaveImageToPhotoAlbumFailed += value; }
        remove { if (mInterface != null) mInterface.SaveImageToPhotoAlbumFailed -= value; }
    }
    #endregion

    protected override void Awake()
    {
        Debug.Log("EtcManager.Awake()");
        base.Awake();

        // A copy that wakes while another instance is live destroys its whole GameObject and
        // returns before touching mInstance or creating an interface, so the first copy keeps its
        // interface and subscribers.
        if (mInstance != null && mInstance != this)
        {
            Debug.Log("EtcManager - we were instantiating a second copy of EtcManager, so destroying this instance");
            DestroyImmediate(gameObject, true);
            return;
        }

        // Keeps this object across scene loads, so Get stays valid after the scene that created it
        // is unloaded.
        DontDestroyOnLoad(this);
        mInstance = this;

        // Unity calls OnEnable after Awake on an active object, so creating the interface here
        // lets the first OnEnable attach its events.
        InitialiseInterface();
    }

    private void OnEnable()
    {
        // Both checks are needed: off a device there is no interface, and a copy that is not the
        // live instance must not hook the shared platform events.
        if (mInstance == this && mInterface != null)
        {
            mInterface.AttachToEvents();
        }
    }

    private void OnDisable()
    {
        if (mInstance == this && mInterface != null)
        {
            mInterface.DetachFromEvents();
        }
    }

    #region Methods

    public void AskForReview()
    {
        if (mInterface != null)
        {
            mInterface.AskForReview();
        }
    }

    public bool MailComposerAvailable()
    {
        // Off a device this is false, because the && stops before the interface is asked.
        return mInterface != null && mInterface.MailComposerAvailable();
    }

    public void ShowMailComposer(string address, string subject, string body, bool isHTML)
    {
        if (mInterface != null)
        {
            mInterface.ShowMailComposer(address, subject, body, isHTML);
        }
    }

    /// <summary>
    /// The outcome arrives through SaveImageToPhotoAlbumSucceeded or SaveImageToPhotoAlbumFailed.
    /// </summary>
    public void SaveImageToPhotoAlbum(string path)
    {
        if (mInterface != null)
        {
            mInterface.SaveImageToPhotoAlbum(path);
        }
    }

    public void ResizeImageAtPath(string path, float width, float height)
    {
        if (mInterface != null)
        {
            mInterface.ResizeImageAtPath(path, width, height);
        }
    }

    /// <summary>
    /// The photo arrives through ImagePickerChoseImage, or ImagePickerCancelled.
    /// </summary>
    public void PromptForPhoto(float scaledToSize, PhotoPromptType promptType, float jpegCompression, bool allowsEditing)
    {
        if (mInterface != null)
        {
            mInterface.PromptForPhoto(scaledToSize, promptType, jpegCompression, allowsEditing);
        }
    }

    /// <summary>
    /// The image arrives through LoadImageFromAlbum, or LoadImageFromAlbumCancelled.
    /// </summary>
    public void PromptForLoadFromLocalStorage(float scaledToSize, PhotoPromptType promptType, float jpegCompression, bool allowsEditing)
    {
        if (mInterface != null)
        {
            mInterface.PromptForLoadFromLocalStorage(scaledToSize, promptType, jpegCompression, allowsEditing);
        }
    }

    #endregion

    private void InitialiseInterface()
    {
        // There is no off-device implementation, so mInterface stays null there.
        if (HakitsuManager.RunningOnDevice)
        {
            mInterface = new AndroidEtc();
        }
    }
}

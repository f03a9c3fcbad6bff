using System;
using UnityEngine;

/// <summary>
/// The downloaded avatar of a User; null when the download failed.
/// </summary>
public class AvatarEventArgs : EventArgs
{
    private Texture mAvatar;

    public AvatarEventArgs(Texture avatar)
    {
        mAvatar = avatar;
    }

    public Texture Avatar
    {
        get { return mAvatar; }
    }
}

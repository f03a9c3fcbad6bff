/*
 * Holds a player's identity fields and fetches their avatar texture. GetAvatar never returns the
 * texture; it answers only through the AvatarDownloaded and AvatarDownloadFailed events. These
 * fire synchronously when there is no PhotoUrl or the texture is already pooled. Otherwise they
 * fire after a coroutine started on HakitsuManager.Get completes the download. ChangeAvatar puts a
 * texture straight into the shared pool, so later GetAvatar calls return it without a download.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Player record from the service. Avatar textures are cached per CalletorId and shared by every
/// User instance.
/// </summary>
public class User
{
    public User()
    {
        
    }
    
    public User(string calletorId, string username, string photoUrl, LoginType loginType)
    {
        CalletorId = calletorId;
        Username = username;
        PhotoUrl = photoUrl;
        LoginType = loginType;
    }
    
    /// <summary>
    /// Static, so all User objects with the same CalletorId share one cached texture.
    /// </summary>
    static Dictionary<string, Texture> sAvatarPool = new Dictionary<string, Texture>();
    
    public string CalletorId { get; set; }
    public string Username { get; set; }
    public string PhotoUrl { get; set; }
    public LoginType LoginType { get; set; }
    public bool IsFriend { get; set; }

    public delegate void AvatarEventHandler(object sender, AvatarEventArgs e);
    public event AvatarEventHandler AvatarDownloaded;
    public event AvatarEventHandler AvatarDownloadFailed;

    void OnAvatarDownloaded(AvatarEventArgs args)
    {
        if (AvatarDownloaded != null) AvatarDownloaded(this, args);
    }

    void OnAvatarDownloadFailed(AvatarEventArgs args)
    {
        if (AvatarDownloadFailed != null) AvatarDownloadFailed(this, args);
    }

    public void ChangeAvatar(Texture texture)
    {
        // A null texture leaves the pool untouched; otherwise any cached avatar for this
        // CalletorId is overwritten.
        if (texture == null) return;
        sAvatarPool[CalletorId] = texture;
    }

    public void GetAvatar()
    {
        // The PhotoUrl check comes before the pool lookup. So a user without a URL gets the
        // failure event even if ChangeAvatar stored a texture for them.
        if (string.IsNullOrEmpty(PhotoUrl))
        {
            OnAvatarDownloadFailed(new AvatarEventArgs(null));
            return;
        }
        
        if (sAvatarPool.ContainsKey(CalletorId))
        {
            OnAvatarDownloaded(new AvatarEventArgs(sAvatarPool[CalletorId]));
            return;
        }
        
        WWW www = new WWW(PhotoUrl);
        HakitsuManager.Get.DoCoroutine(WaitForResponse(www));
    }
    
    IEnumerator WaitForResponse(WWW www)
    {
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            OnAvatarDownloadFailed(new AvatarEventArgs(null));
            yield break;
        }
        Texture texture = www.texture;
        // If another download pooled this id while this one ran, the pool keeps the earlier
        // texture, yet this call still reports the texture it just downloaded.
        if (!sAvatarPool.ContainsKey(CalletorId))
            sAvatarPool.Add(CalletorId, texture);
        OnAvatarDownloaded(new AvatarEventArgs(texture));
    }

}

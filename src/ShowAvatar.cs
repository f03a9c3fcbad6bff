/*
 * The fetch runs as a two-step chain, started on each enable: a user lookup by the player's id,
 * then an avatar download on the returned User. The found User is kept in mPlayerUser so the
 * avatar handlers can reach it, and those handlers detach themselves after either outcome.
 */
using UnityEngine;

///<summary>
///Shows the avatar of the authenticated player.
///Rules:
///Use the user search manager to find the player's user account and download the avatar from there. Set the texture.
///If the download fails, use the default avatar.
///</summary>
public class ShowAvatar : CalletorBehaviour
{
    private UITexture mAvatarTexture;

    private string mAvatarTexturePath = string.Empty;

    private User mPlayerUser;

    // Use this for initialization
    void Start()
    {
        mAvatarTexture = gameObject.GetComponent<UITexture>();
    }

    void OnEnable()
    {
        mAvatarTexture = gameObject.GetComponent<UITexture>();
        // The texture is fetched again here because OnEnable can run before Start. A missing
        // manager, player id or texture skips the fetch and leaves the current texture.
        if ((UserSearchManager.Get == null)
            || (AuthenticationManager.Get == null)
            || (AuthenticationManager.Get.PlayerId == null)
            || (mAvatarTexture == null))
        {
            return;
        }

        UserSearchManager.Get.SendFindByCalletorId(AuthenticationManager.Get.PlayerId);
        UserSearchManager.Get.FindByCalletorIdSucceeded += HandleCalletorClientGetFindByCalletorIdSucceeded;
        UserSearchManager.Get.FindByCalletorIdFailed += HandleCalletorClientGetFindByCalletorIdFailed;
    }

    void HandleCalletorClientGetFindByCalletorIdFailed(object sender, EventArgsWebError e)
    {
        CalletorClient.Get.FindByCalletorIdSucceeded -= HandleCalletorClientGetFindByCalletorIdSucceeded;
        CalletorClient.Get.FindByCalletorIdFailed -= HandleCalletorClientGetFindByCalletorIdFailed;
    }

    void HandleCalletorClientGetFindByCalletorIdSucceeded(object sender, EventArgsFindUser e)
    {
        mPlayerUser = e.User;

        // The avatar events are attached before GetAvatar so the download result is not missed.
        mPlayerUser.AvatarDownloaded += HandleEUserAvatarDownloaded;
        mPlayerUser.AvatarDownloadFailed += HandleMPlayerUserAvatarDownloadFailed;

        CalletorClient.Get.FindByCalletorIdSucceeded -= HandleCalletorClientGetFindByCalletorIdSucceeded;
        CalletorClient.Get.FindByCalletorIdFailed -= HandleCalletorClientGetFindByCalletorIdFailed;

        mPlayerUser.GetAvatar();
    }

    void HandleMPlayerUserAvatarDownloadFailed(object sender, AvatarEventArgs e)
    {
        // A failed download falls back to the "DefaultAvatar" texture from Resources.
        mAvatarTexture.mainTexture = Resources.Load("DefaultAvatar") as Texture;

        mPlayerUser.AvatarDownloaded -= HandleEUserAvatarDownloaded;
        mPlayerUser.AvatarDownloadFailed -= HandleMPlayerUserAvatarDownloadFailed;
    }

    void HandleEUserAvatarDownloaded(object sender, AvatarEventArgs e)
    {
        mPlayerUser.AvatarDownloaded -= HandleEUserAvatarDownloaded;
        mPlayerUser.AvatarDownloadFailed -= HandleMPlayerUserAvatarDownloadFailed;

        // A missing texture only skips the assignment, because the handlers were already detached
        // above.
        if (mAvatarTexture == null)
        {
            return;
        }
        
        mAvatarTexture.mainTexture = e.Avatar;
    }
}

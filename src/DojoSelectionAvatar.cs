/*
 * Shows the avatar for whichever bot is selected by swapping the main texture on this object's
 * UITexture material. Start stores the material's original texture as a fallback and subscribes to
 * DojoManager's BotSelected event, and OnDestroy unsubscribes. When a participant is found, its
 * profile photo is shown, or the fallback if it has none. When no participant is found, the
 * authenticated player's photo file is loaded from disk if a path is set; otherwise the fallback
 * is restored.
 */
using System.IO;
using UnityEngine;

public class DojoSelectionAvatar : CalletorBehaviour
{
    private Texture mPlayerTexture;
    private Texture mOpponentTexture;

    private Material mAvatarMaterial;
    private Texture mDefaultTexture;

    //==========================================================================================
    // Unity Methods
    //==========================================================================================
    protected override void Awake()
    {
        base.Awake();
    }

    private void Start()
    {
        mAvatarMaterial = GetComponent<UITexture>().material;
        mDefaultTexture = mAvatarMaterial.mainTexture;

        // Subscribing in Start means DojoManager.Get must exist by then; OnDestroy removes the
        // same handler.
        DojoManager.Get.BotSelected += HandleDojoManagerGetBotSelected;
    }

    private void HandleDojoManagerGetBotSelected(object sender, BotSelectedArgs e)
    {
        GcPlayer aGcPlayer = GcPlayerLoader.Get.GetParticipant(e.BotState.Player);

        // When no participant matches the bot's player, the authenticated player's photo path is
        // used instead.
        if(aGcPlayer == null)
        {
            if(string.IsNullOrEmpty(AuthenticationManager.Get.PlayerPhoto))
            {
                mAvatarMaterial.mainTexture = mDefaultTexture;
            }
            else
            {
                LoadPhoto(AuthenticationManager.Get.PlayerPhoto);
            }

            return;
        }

        if(aGcPlayer.ProfilePhoto == null)
        {
            mAvatarMaterial.mainTexture = mDefaultTexture;
            return;
        }

        mAvatarMaterial.mainTexture = aGcPlayer.ProfilePhoto;
        
    }

    private void Update()
    {
    }

    private void OnDestroy()
    {
        DojoManager.Get.BotSelected -= HandleDojoManagerGetBotSelected;
    }

    //==========================================================================================
    // Methods
    //==========================================================================================
    private void LoadPhoto(string filename)
    {
        // If the file does not exist, the texture already shown is left unchanged.
        if (File.Exists(filename))
        {
            // The 4x4 size is only a starting size; LoadImage resizes the texture to match the
            // decoded image.
            Texture2D texture = new Texture2D(4, 4);
            using (FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read))
            {
                byte[] bytes = new byte[fs.Length];
                // Reads the whole file into one buffer sized from the stream length.
                fs.Read(bytes, 0, (int)fs.Length);
                texture.LoadImage(bytes);

                mAvatarMaterial.mainTexture = texture;
            }
        }
    }

}

/*
 * Loads bot skin textures from Resources folders, caches them per skin id with a reference count,
 * and puts them on a bot's renderers by matching texture names. ConfigureBot calls LoadSkin, which
 * either loads the textures named by the skin's metadata or raises the count on a cached entry.
 * UnloadSkin lowers that count and unloads the textures at zero, while UnloadAndFreeMemory unloads
 * every cached skin and empties the cache. The cache and the static instance are set up in Awake,
 * so these calls need Awake to have run first.
 */
using UnityEngine;
using System.Collections.Generic;

public class BotSkinManager : CalletorBehaviour
{
    /// <summary>
    /// Cached textures for one skin, with a count of current users; a new holder starts at one
    /// because it is created for the load that needs it.
    /// </summary>
    class BotSkinHolder
    {
        private int mReferanceCo = -1;

        public BotSkinHolder(string resourceName, BotType chassis, List<Texture2D> skinTextures)
        {
            this.Chassis = chassis;
            this.ResourceName = resourceName;
            this.SkinTextures = skinTextures;
            mReferanceCo = 1;
        }
        public string ResourceName { get;  set; }
        public BotType Chassis { get;  set; }
        public List<Texture2D> SkinTextures { get;  set; }
        public int ReferanceCo 
        {
            get { return mReferanceCo; }
            set { mReferanceCo = value; }
        }
    }

    const string cFolderPrefix = "BotTextureSet_";
    const int   cMaxCachedSkinsCount = 10;

    Dictionary<string, BotSkinHolder> mSkinsLoaded;



    /// <summary>
    /// Set in Awake, so the last instance to wake replaces any earlier one.
    /// </summary>
    static BotSkinManager mInstance;
    public static BotSkinManager Get { get { return mInstance; } }

    protected override void Awake()
    {
        base.Awake();

        mSkinsLoaded = new Dictionary<string, BotSkinHolder>();
        mInstance = this;
    }


    // Utilty to convert old config data into new
    public static string FactoryConvertOldSkinDataToNew(BotColorManager.ColorSet colorConfig)
    {
        // Maps Set01 through Set05 to the matching heavy skin id, so Set03 gives SKIN_HEAVY_3; any
        // other set gives an empty string.
        string result;
        switch (colorConfig)
        {
            case BotColorManager.ColorSet.Set01:
                result = "SKIN_HEAVY_1";
                break;
            case BotColorManager.ColorSet.Set02:
                result = "SKIN_HEAVY_2";
                break;
            case BotColorManager.ColorSet.Set03:
                result = "SKIN_HEAVY_3";
                break;
            case BotColorManager.ColorSet.Set04:
                result = "SKIN_HEAVY_4";
                break;
            case BotColorManager.ColorSet.Set05:
                result = "SKIN_HEAVY_5";
                break;
            default:
                result = string.Empty;
                break;
        }

        return result;
    }



    /// <summary>
    /// Ignores reference counts, and clearing the cache makes later loads read from Resources
    /// again.
    /// </summary>
    public void UnloadAndFreeMemory()
    {
        foreach (KeyValuePair<string, BotSkinHolder> colorSetEntry in mSkinsLoaded)
        {
            foreach (Texture2D prevTexture in colorSetEntry.Value.SkinTextures)
                Resources.UnloadAsset(prevTexture);
        }

        mSkinsLoaded.Clear();
    }

    public void ConfigureBot(BotVisualsConfig bot, string kPurchaseId, bool applyAll = false)
    {

        List<Texture2D> SkinTextures = LoadSkin(kPurchaseId);


        // Passing true includes inactive children, so hidden parts are searched too.
        MeshRenderer[] renderers = bot.MeshRoot.GetComponentsInChildren<MeshRenderer>(true);
        foreach (MeshRenderer render in renderers)
        {
     
            // A renderer changes only when its current main texture has the same name as one of
            // the skin's textures, so each skin texture must be named like the texture it
            // replaces; a renderer with no main texture is left alone.
            foreach (Texture2D newTx in SkinTextures)
            {
                Texture existingTexture = render.material.GetTexture("_MainTex");
                if (existingTexture == null)
                    break;

                if (existingTexture.name.Equals(newTx.name))
                {
                    Texture DestroyTx = render.material.GetTexture("_MainTex");
                    DestroyTx = null;
                    Destroy(DestroyTx);
                    render.material.SetTexture("_MainTex", newTx);
                    break;
                }
            }

        }
        // Lets Unity free replaced textures that nothing references any more.
        Resources.UnloadUnusedAssets();
    }

    public void UnloadSkin(string skinId)
    {
        BotSkinHolder holder = null;
        bool result = mSkinsLoaded.TryGetValue(skinId, out holder);
        if (result)
        {
            holder.ReferanceCo--;
            // The count rises once per ConfigureBot call for this id, so the textures unload only
            // after a matching number of UnloadSkin calls.
            if (holder.ReferanceCo == 0)
            {
                foreach (Texture2D tex in holder.SkinTextures)
                    Resources.UnloadAsset(tex);
            }
        }
    }

    List<Texture2D> LoadSkin(string purchaseId)
    {
        BotSkinHolder holder = null;
        bool result = mSkinsLoaded.TryGetValue(purchaseId, out holder);
        // On a miss, the skin's metadata from PurchaseManager names the chassis and folder to
        // load, and the new holder's count of one covers this call.
        if (!result)
        {
            PurchaseItem purchase = PurchaseManager.Get.GetSkin(purchaseId);
            SkinMetaData data = purchase.GetMetaData<SkinMetaData>();
            List<Texture2D> skin = LoadTexturesFromResourceFolder(data);
            holder = new BotSkinHolder(data.ResourceName, data.Chassis, skin);
            mSkinsLoaded.Add(purchase.KPurchaseId, holder);
            return holder.SkinTextures;
        }

        holder.ReferanceCo++;
        return holder.SkinTextures;
    }

    private List<Texture2D> LoadTexturesFromResourceFolder(SkinMetaData skinMeta)
    {
        List<Texture2D> textures = new List<Texture2D>();

        // A chassis named X with resource name Y gives the path BotTextureSet_X/Y.
        string folder = cFolderPrefix + skinMeta.Chassis.ToString() + "/" + skinMeta.ResourceName;
        Object[] list = Resources.LoadAll(folder);
        foreach (Object textureObj in list)
        {
            // Each asset in the folder is cast to Texture2D, so the folder must hold only
            // textures.
            textures.Add((Texture2D)textureObj);
        }
        return textures;
    }
}

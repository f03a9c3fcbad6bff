/*
 * Holds one player's id and the names of its save-data and purchases files under the persistent
 * data path, and keeps both files written. InitialisePlayer writes purchases, then save data. Each
 * is created from scratch when it has no filename, or loaded when its named file exists. Update,
 * called from outside, rewrites each file only when its dirty flag is set, then clears the flag.
 * Both the file extension and encryption follow PlayerManager's DontEncrypt setting.
 */
using System.IO;
using UnityEngine;

public class Player
{
    #region Private variables

    private SaveData mSaveData;
    private Purchases mPurchases;

    private string mSaveFilename;
    private string mPurchaseFilename;

    #endregion

    public Player()
    {
    }

    public Player(string id)
    {
        Id = id;
    }

    #region Properties

    public string Id { get; set; }

    public string SaveFilename
    {
        get { return mSaveFilename; }
        set { mSaveFilename = value; }
    }

    public string PurchasesFilename
    {
        get { return mPurchaseFilename; }
        set { mPurchaseFilename = value; }
    }

    public SaveData SaveData
    {
        get { return mSaveData; }
    }

    public Purchases Purchases
    {
        get { return mPurchases; }
    }

    /// <summary>
    /// Only meaningful once mSaveFilename is set; just the filename is stored, and the directory is
    /// added on each access.
    /// </summary>
    private string SavePath
    {

        get { return CalletorPath.Combine(Application.persistentDataPath, mSaveFilename); }
    }

    private string PurchasesPath
    {
        get { return CalletorPath.Combine(Application.persistentDataPath, mPurchaseFilename); }
    }
    #endregion



    public void InitialisePlayer()
    {
        SavePurchasesToFile();
        SaveDataToFile();
    }

    public void Update()
    {
        // Save data can still be null before InitialisePlayer, so it is checked; the flag is
        // cleared only after the write.
        if ((mSaveData != null) && mSaveData.GetNeedSave())
        {
            SaveDataToFile();
            mSaveData.ClearNeedSave();
        }

        // The dirty flag for purchases is kept on PurchaseManager, not on the purchases object.
        if (PurchaseManager.Get.GetNeedSave())
        {
            SavePurchasesToFile();
            PurchaseManager.Get.ClearNeedSave();
        }
    }

    private string GetRandomFilename()
    {
        // Produces a fresh GUID name on each call: <guid>.enc when encryption is on, or <guid>.xml
        // when DontEncrypt is set.
        return PlayerManager.Get.DontEncrypt ? string.Format("{0}.xml", System.Guid.NewGuid()) : 
            string.Format("{0}.enc", System.Guid.NewGuid());
    }

    

    
    ///// Save Functions /////
    private void SaveDataToFile()
    {
        // Create a new save filename and tie it to this player
        if (string.IsNullOrEmpty(mSaveFilename))
        {
            // No filename means a new player, so a new random name and freshly initialised save
            // data are written at once.
            mSaveFilename = GetRandomFilename();

            mSaveData = new SaveData();
            mSaveData.Initialise();

            SaveDataVersioning.ToFile(mSaveData, SavePath, !PlayerManager.Get.DontEncrypt);
        }
        //else load the player details and save again
        else
        {
            // Data is read from disk only on first use; after that, the in-memory copy is written
            // back.
            if (mSaveData == null)
            {
                if (!File.Exists(SavePath))
                {
                    // A named file that no longer exists is treated as a new player. Clearing the
                    // name sends the recursive call down the create branch, so it recurses at most
                    // once.
                    mSaveFilename = null;
                    SaveDataToFile();

                    return;
                }

                mSaveData = SaveDataVersioning.FromFile(SavePath, !PlayerManager.Get.DontEncrypt);
            }
            SaveDataVersioning.ToFile(mSaveData, SavePath, !PlayerManager.Get.DontEncrypt);
        }
    }

    private void SavePurchasesToFile()
    {
        // Create a new save filename and tie it to this player
        if (string.IsNullOrEmpty(mPurchaseFilename))
        {
            mPurchaseFilename = GetRandomFilename();

            // New purchases start from the Purchases text asset in Resources and are then passed
            // to PurchaseManager to log and cache.
            var defaultPurchasesTextAsset = (TextAsset)Resources.Load("Purchases", typeof(TextAsset));
            mPurchases = Serialization.DeserialiseFromTextAsset<Purchases>(defaultPurchasesTextAsset);

            PurchasesVersioning.ToFile(mPurchases, PurchasesPath, !PlayerManager.Get.DontEncrypt);

            PurchaseManager.Get.DebugOutput(mPurchases);
            PurchaseManager.Get.GenerateCacheData(mPurchases);
        }
        //else load the player details and save again
        else
        {
            if (mPurchases == null)
            {
                if (!File.Exists(PurchasesPath))
                {
                    mPurchaseFilename = null;
                    SavePurchasesToFile();

                    return;
                }

                // Cache data is built only when purchases are first created or loaded, not on each
                // later write.
                mPurchases = PurchasesVersioning.FromFile(PurchasesPath, !PlayerManager.Get.DontEncrypt);

                PurchaseManager.Get.DebugOutput(mPurchases);
                PurchaseManager.Get.GenerateCacheData(mPurchases);
            }
            PurchasesVersioning.ToFile(mPurchases, PurchasesPath, !PlayerManager.Get.DontEncrypt);
        }
    }

    private void CreateNewPurchasesFile()
    {
        var defaultPurchasesTextAsset = (TextAsset)Resources.Load("Purchases", typeof(TextAsset));
        var newPurchases = Serialization.DeserialiseFromTextAsset<Purchases>(defaultPurchasesTextAsset);

        PurchasesVersioning.ToFile(newPurchases, PurchasesFilename, !PlayerManager.Get.DontEncrypt);
    }
}

// Stand-in for the Google Play expansion-file (OBB) downloader plug-in.
using System.IO;

public static class GooglePlayDownloader
{
    /// <summary>
    /// Off a device there is no external storage, so there is no expansion-file folder.
    /// </summary>
    public static string GetExpansionFilePath()
    {
        return null;
    }

    /// <summary>
    /// The main expansion file (main.*.obb) in the given folder, or null when there is none.
    /// </summary>
    public static string GetMainOBBPath(string expansionFilePath)
    {
        if (expansionFilePath == null || !Directory.Exists(expansionFilePath))
            return null;
        string[] found = Directory.GetFiles(expansionFilePath, "main.*.obb");
        return found.Length > 0 ? found[0] : null;
    }

    /// <summary>
    /// There is no store to download from, so nothing is fetched.
    /// </summary>
    public static void FetchOBB()
    {
    }
}

// Stand-in for the Google Play expansion-file (OBB) downloader plug-in.
using System.IO;

public static class GooglePlayDownloader
{
    /// <summary>
    /// The device's expansion-file folder, from the setting GAME_EXPANSION_FOLDER; null (no
    /// external storage) without it.
    /// </summary>
    public static string GetExpansionFilePath()
    {
        return System.Environment.GetEnvironmentVariable("GAME_EXPANSION_FOLDER");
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
    /// There is no store to download from here, so nothing is fetched.
    /// </summary>
    public static void FetchOBB()
    {
    }
}

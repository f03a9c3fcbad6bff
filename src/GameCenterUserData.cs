/// <summary>
/// The Game Center identity of the signed-in player. Stored inside LoginToken by the XML
/// serialiser, so it keeps a parameterless constructor and public fields.
/// </summary>
public class GameCenterUserData
{
    public string Id;
    public string Name;
    /// <summary>
    /// Null or empty when the player has no Game Center photo to upload.
    /// </summary>
    public string LocalPathToPhoto;

    public GameCenterUserData()
    {
    }
}

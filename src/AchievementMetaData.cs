using System.Collections.Generic;
using UnityEngine;

public class AchievementMetaData
{
    private const string cMetaDataResource = "AchievementMetaData";

    public AchievementMetaData()
    {
    }

    /// <summary>
    /// Reads the Resources text asset AchievementMetaData (an ArrayOfAchievementMetaData list).
    /// Returns an empty list when the asset is not there.
    /// </summary>
    public static List<AchievementMetaData> LoadFromFile()
    {
        TextAsset textAsset = (TextAsset)Resources.Load(cMetaDataResource, typeof(TextAsset));
        if (textAsset == null)
        {
            return new List<AchievementMetaData>();
        }

        return Serialization.DeserialiseFromTextAsset<List<AchievementMetaData>>(textAsset);
    }

    /// <summary>
    /// One entry per Game Center entry, in the same order.
    /// </summary>
    public static List<AchievementMetaData> ConvertListOfGameCenterAchievementMetaDataToAchievementMetaData(List<GameCenterAchievementMetadata> gameCenterList)
    {
        List<AchievementMetaData> result = new List<AchievementMetaData>();
        if (gameCenterList == null)
        {
            return result;
        }

        foreach (GameCenterAchievementMetadata gameCenterMetaData in gameCenterList)
        {
            result.Add(new AchievementMetaData());
        }
        return result;
    }
}

/*
 * Carries a list of achievement metadata with a metadata-loaded event, kept as passed in.
 */
using System;
using System.Collections.Generic;

public class AchievementMetadataLoadedEventArgs : EventArgs
{
    private List<AchievementMetaData> mMetaDataList;

    public AchievementMetadataLoadedEventArgs(List<AchievementMetaData> metaDataList)
    {
        mMetaDataList = metaDataList;
    }
}

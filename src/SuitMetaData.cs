/*
 * Purchase metadata for a suit: its chassis, its number within a group, and a list of sub parts,
 * each flagged as new until it is cleared. Parts are added through AddSubParts and cleared through
 * SetSubPartNotNew.
 */
using System;
using System.Collections.Generic;

public class SuitMetaData : PurchaseMetaData
{
    public SuitMetaData()
    {
    }

    // e.g. "medium"
    public BotType Chassis { get; set; }

    // Indetifier used to identify an individual item of a group
    // Critical for suits
    // Also uses in Bundle -to Identify A suit from the bundle
    public int Number { get; set; }

    public List<PartMetaData> SubParts
    {
        get { return mSubParts; }
        set { mSubParts = value; }
    }

    /// <summary>
    /// Each added part starts as new, and the list is recreated if a setter left it null.
    /// </summary>
    public void AddSubParts(string thumbnail, string prefabName)
    {
        PartMetaData part = new PartMetaData();
        part.IsNew = true;
        part.PartThumbnail = thumbnail;
        part.PrefabName = prefabName;

        if (mSubParts == null)
        {
            mSubParts = new List<PartMetaData>();
        }
        mSubParts.Add(part);
    }

    /// <summary>
    /// Checks that the given instance is in the list, then clears IsNew on the first part with the
    /// same PrefabName. PartMetaData has no Equals override, so Contains compares references. The
    /// method returns false when the instance is absent, and when two parts share a prefab name the
    /// first one always receives the change.
    /// </summary>
    public bool SetSubPartNotNew(PartMetaData subPartReadOnly)
    {
        if (mSubParts.Contains(subPartReadOnly))
        {
            foreach (PartMetaData partMD in mSubParts)
            {
                if (partMD.PrefabName == subPartReadOnly.PrefabName)
                {
                    partMD.IsNew = false;
                    return true;
                }
            }
        }
        return false;
    }

    private List<PartMetaData> mSubParts = new List<PartMetaData>();

    public class PartMetaData
    {
        public PartMetaData()
        {
            PartThumbnail = string.Empty;
            PrefabName = "NotSetPrefabName";
            IsNew = true;
        }

        public PartType TypeOfPart { get; set; }

        public string PartThumbnail { get; set; }

        public string PrefabName { get; set; }

        public bool IsNew { get; set; }

        public string NameTextId { get; set; }
        public string LongDescriptionTextId { get; set; }
        public string ManufacturerTextId { get; set; }

        public enum PartType
        {
            Arm, Leg, Head, Torso
        }
    }
}

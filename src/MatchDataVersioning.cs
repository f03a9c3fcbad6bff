/*
 * Converts match data to and from bytes, upgrading stored data from older formats on the way in.
 * Writing serializes a MatchData to a string and then to bytes, but only when it is at the latest
 * version. Reading turns the bytes back into a string, reads its CurrentVersion element, and runs
 * the XML through the upgrade steps for that version before deserializing it.
 */
using System;
using System.Xml;

public abstract class MatchDataVersioning
{
    /// <summary>
    /// Element names whose every instance is rebuilt without attributes when data moves from
    /// version 2 to 3.
    /// </summary>
    static string[] mVersion2to3seachElements = { "WeaponAttached", "WeaponAttachedRightHand", "Weapon", "RightHandWeapon" };

    /// <summary>
    /// An empty array gives null; otherwise the result of GetDataByVersion is returned, which may
    /// itself be null or an empty version 0 object.
    /// </summary>
    public static MatchData FromByteArray(byte[] array)
    {
        if (array.Length == 0)
        {
            return null;
        }
        string asString = Serialization.FromByteArray<string>(array);

        MatchData data = GetDataByVersion(asString);

        string cmp = Serialization.ObjectToString<MatchData>(data);
        return data;
    }

    public static byte[] ToByteArray(MatchData data)
    {
        // Returns null for data not at the latest version, such as the version 0 placeholder that
        // GetDataByVersion produces.
        if (data.CurrentVersion != MatchData.GetLatestBuildNumber())
        {
            return null;
        }

        string asString = Serialization.ObjectToString<MatchData>(data);

        return Serialization.ToByteArray<string>(asString);
    }

    public static MatchData GetDataByVersion(string xmlString)
    {
        // load xml
        XmlDocument xmlDoc = new XmlDocument();
        // With no resolver, LoadXml does not fetch external resources named in the text.
        xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml(xmlString);

        // check to see if there's a version tag
        XmlNodeList versionNodeElements = xmlDoc.GetElementsByTagName("CurrentVersion");
        // A missing CurrentVersion element counts as version 0. Otherwise only the first such
        // element's text is parsed, and int.Parse throws on text that is not a whole number.
        int version = -1;
        if (versionNodeElements.Count == 0)
        {
            version = 0;
        }
        else
        {
            foreach (XmlNode versionNode in versionNodeElements)
            {
                version = int.Parse(versionNode.InnerText);
                break;
            }
        }

        // go through the build pipeline until we hit target build
        while (version <= MatchData.GetLatestBuildNumber())
        {
            switch (version)
            {
                case 0:
                {
                    MatchData data = new MatchData();
                    data.CurrentVersion = 0;
                    return data;
                }
                case 1:
                {
                    RemoveStrongPunch(xmlDoc);
                    version++;
                    break;
                }
                case 2:
                {
                    RemoveWeaponSubClasses(xmlDoc);
                    RenameAttackCode(xmlDoc);
                    MatchData dataToReturn = Serialization.FromString<MatchData>(xmlDoc.OuterXml);
                    dataToReturn.CurrentVersion = 3;
                    return dataToReturn;
                }
                case 3:
                {
                    MatchData data = Serialization.FromString<MatchData>(xmlDoc.OuterXml);
                    return data;
                }
                default:
                {

                    return null;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// For each listed name, replaces every such element with a new one of the same name and inner
    /// XML, so the content stays but all of the element's attributes are dropped.
    /// </summary>
    private static void RemoveWeaponSubClasses(XmlDocument xmlDocument)
    {
        foreach (string searchElement in mVersion2to3seachElements)
        {
            // A copy of the live node list, which the replacements below would change.
            var weaponAttachedElements = new System.Collections.Generic.List<XmlNode>(System.Linq.Enumerable.Cast<XmlNode>(xmlDocument.GetElementsByTagName(searchElement)));

            foreach (XmlNode weaponAttachedNode in weaponAttachedElements)
            {
                XmlElement newElement = xmlDocument.CreateElement(searchElement);
                newElement.InnerXml = weaponAttachedNode.InnerXml;

                weaponAttachedNode.ParentNode.ReplaceChild(newElement, weaponAttachedNode);
            }
        }
    }

    /// <summary>
    /// Deletes every WeaponFunction child of a WeaponFunctions element whose FunctionName child has
    /// exactly the inner XML StrongPunch.
    /// </summary>
    private static void RemoveStrongPunch(XmlDocument xmlDocument)
    {
        XmlNodeList weaponFunction = xmlDocument.GetElementsByTagName("WeaponFunctions");
        foreach (XmlNode weaponFunctions in weaponFunction)
        {
            XmlNodeList singleFunctions = weaponFunctions.SelectNodes("WeaponFunction");
            foreach (XmlNode weaponNode in singleFunctions)
            {
                XmlNodeList weaponName = weaponNode.SelectNodes("FunctionName");
                foreach (XmlNode singleWeaponFunction in weaponName)
                {
                    if (String.Compare(singleWeaponFunction.InnerXml, "StrongPunch") == 0)
                    {
                        weaponNode.ParentNode.RemoveChild(weaponNode);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Renames AttackCode to RangedAttackCode wherever a MoveTypeName element's text is exactly
    /// that value; all other values are left alone.
    /// </summary>
    private static void RenameAttackCode(XmlDocument xmlDocument)
    {
        XmlNodeList moveTypeName = xmlDocument.GetElementsByTagName("MoveTypeName");
        foreach (XmlNode modeType in moveTypeName)
        {
            if (modeType.InnerText == "AttackCode")
            {
                modeType.InnerText = "RangedAttackCode";
            }
        }
    }
}

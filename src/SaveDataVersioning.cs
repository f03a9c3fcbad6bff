/*
 * Writes SaveData stamped with the current format version and reads it back, upgrading older XML
 * in place before deserialising. Loading parses the file, reads the first Version element, then
 * steps through migration cases from that version upward until one deserialises and returns.
 * Unknown or newer versions give null.
 */
using UnityEngine;

public abstract class SaveDataVersioning
{
    /// <summary>
    /// Version written by ToFile and the highest version FromFile accepts.
    /// </summary>
    private const int mCurrentSupportedVersion = 2;

    /// <summary>
    /// Element names whose nodes RemoveWeaponSubClasses rebuilds in the version 1 step.
    /// </summary>
    private static string[] mVersion2to3seachElements = new string[]{
                "WeaponAttached",
                "WeaponAttachedRightHand",
                "Weapon",
                "RightHandWeapon"};

    public static void ToFile(SaveData saveData, string path, bool encrypt)
    {
        // Stamping first means every written file carries the current version tag.
        saveData.Version = mCurrentSupportedVersion;
        Serialization.ToFile(saveData, path, encrypt);
    }

    public static SaveData FromFile(string path, bool encrypt)
    {
        string fileContents = Serialization.ReadFile(path, encrypt);
        var xmlDocument = new System.Xml.XmlDocument();
        // With no resolver, external DTDs and entities named in the file are not fetched while
        // parsing.
        xmlDocument.XmlResolver = null;
        xmlDocument.LoadXml(fileContents);

        // Searches the whole document, so the first Version element in document order is taken.
        System.Xml.XmlNodeList versionElements = xmlDocument.GetElementsByTagName("Version");

        int currentVersion = -1;

        if (versionElements.Count == 0) // version tags were added to the system after it was complete, so if there's no version, wipe the tutorial progress
        {
            currentVersion = 0;
        }
        else
        {
            foreach (System.Xml.XmlNode element in versionElements)
            {
                currentVersion = System.Int32.Parse(element.InnerText);
                break;
            }
        }

        bool requireTutorialReset = false;
        // Trace for a file without a Version tag: case 0 flags the tutorial reset, strips
        // StrongPunch and moves to 1; case 1 rebuilds weapon elements, deserialises, stamps
        // version 2 and resets tutorials. A file at 1 skips the reset, one at 2 deserialises as
        // is, and one above 2 never enters the loop.
        while (currentVersion <= mCurrentSupportedVersion)
        {
            switch (currentVersion)
            {
                case 0:
                    {
                        //from version 0 to version 1
                        requireTutorialReset = true;
                        RemoveStrongPunch(xmlDocument);
                        ++currentVersion;
                    }
                    break;
                case 1:
                    {
                        //from version 1 to version 2
                        RemoveWeaponSubClasses(xmlDocument);

                        var saveData = Serialization.FromString<SaveData>(xmlDocument.OuterXml);
                        saveData.Version = mCurrentSupportedVersion;

                        if (requireTutorialReset)
                        {
                            saveData.ResetTutorials();
                        }
                        return saveData;
                    }
                case mCurrentSupportedVersion:
                    {
                        var saveData = Serialization.FromString<SaveData>(xmlDocument.OuterXml);
                        return saveData;
                    }
                default:
                    return null;
            }
        }

        return null;
    }

    /// <summary>
    /// Each matched element is replaced by a new one with the same name and inner XML but none of
    /// the original attributes, such as an xsi:type naming a derived class.
    /// </summary>
    private static void RemoveWeaponSubClasses(System.Xml.XmlDocument xmlDocument)
    {
        foreach (var searchElement in mVersion2to3seachElements)
        {
            // A copy of the live node list, which the replacements below would change.
            var weaponElements = new System.Collections.Generic.List<System.Xml.XmlNode>(System.Linq.Enumerable.Cast<System.Xml.XmlNode>(xmlDocument.GetElementsByTagName(searchElement)));
            foreach (System.Xml.XmlNode element in weaponElements)
            {
                var replacementWeaponElement = xmlDocument.CreateElement(searchElement);
                replacementWeaponElement.InnerXml = element.InnerXml;
                element.ParentNode.ReplaceChild(replacementWeaponElement, element);
            }
        }
    }

    /// <summary>
    /// Applies only the version 0 step and returns null for every other version.
    /// </summary>
    private static System.Xml.XmlDocument ConvertToCurrentVersion(int originalVersion, System.Xml.XmlDocument xmlDocument)
    {
        switch (originalVersion)
        {
            case 0:
                {
                    RemoveStrongPunch(xmlDocument);
                    return xmlDocument;
                }
            default:
                return null;
        }
    }

    /// <summary>
    /// Deletes each WeaponFunction child of a WeaponFunctions element whose FunctionName reads
    /// exactly StrongPunch, so that action is gone before deserialising.
    /// </summary>
    private static void RemoveStrongPunch(System.Xml.XmlDocument xmlDocument)
    {
        var weaponFunctionsElements = xmlDocument.GetElementsByTagName("WeaponFunctions");
        foreach (System.Xml.XmlNode element in weaponFunctionsElements)
        {
            var weaponFunctionElements = element.SelectNodes("WeaponFunction");
            foreach (System.Xml.XmlNode weaponFnElement in weaponFunctionElements)
            {
                var functionNameElements = weaponFnElement.SelectNodes("FunctionName");
                foreach (System.Xml.XmlNode functionName in functionNameElements)
                {
                    if (string.Compare(functionName.InnerXml, "StrongPunch") == 0)
                    {
                        // The node list has already read the next WeaponFunction, so removing
                        // this one skips none.
                        weaponFnElement.ParentNode.RemoveChild(weaponFnElement);
                    }
                }
            }
        }
    }
}

/*
 * Stores a challenge's action-point budget, star thresholds, collection, number and goal position
 * in a serializable form. Static helpers build its file name: a base name from collection and
 * number, a save path ending in ".xml" under the project's Resources/Challenges folder, and a load
 * path relative to "Challenges" with no extension.
 */
using System;
using com.clever.cemTools;
using com.clever.commonTools;
using com.clever.sim.components;
using com.clever.sim.components.sensors;
using com.clever.sim.scripting;
using GCH;
using GCH.Components;
using GCH.Stats;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class ChallengeConfig
{
    public uint ActionPoints { get; set; }
    public string Collection { get; set; }
    public int Number { get; set; }
    public int TwoStarAP { get; set; }
    public int ThreeStarAP { get; set; }
    public Vector2Serializable GoalPosition { get; set; }

    public static string MakeFileName(string Collection, int Number)
    {
        string strDigits;
        // Pads single digits to two characters: 7 gives "07", while 12 and 123 stay as they are. A
        // negative number such as -3 also takes this branch and gives "0-3".
        if (Number < 10)
            strDigits = "0" + Number;
        else
            strDigits = string.Empty + Number;

        // For example, ("Forest", 7) gives "ChallengeConfig_Forest_07".
        string retStr = "ChallengeConfig_" +
                        Collection + "_" +
                        strDigits;

        return retStr;
    }

    public static string MakeSaveFileName(string Collection, int Number)
    {
        // The save path is built from Application.dataPath and includes the extension.
        string level = MakeFileName(Collection, Number) + ".xml";
        string strFN = CalletorPath.Combine(Application.dataPath + "/Resources/Challenges", level);
        return strFN;
    }

    public static string MakeLoadFileName(string Collection, int Number)
    {
        string level = MakeFileName(Collection, Number);
        // The load name is relative and has no extension, unlike the save path.
        string strFN = CalletorPath.Combine("Challenges", level);
        return strFN;

    }
}

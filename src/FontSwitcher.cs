/*
 * Picks a resolution-specific replacement for the reference font when the object wakes. It trims
 * the name's last nine characters, appends HD if the larger screen side exceeds 1024 or SD
 * otherwise, and loads the result from Resources under Atlases.
 */
using System;
using UnityEngine;

public class FontSwitcher : CalletorBehaviour
{
    public UIFont RefFont;

    #region Magic Methods

    protected override void Awake()
    {
        base.Awake();

        string fontReferenceName = RefFont.gameObject.name;

        Debug.Log("FontSwitcher - Reference Font Name - " + fontReferenceName);

        // Remove the last 9 characters
        fontReferenceName = fontReferenceName.Remove(fontReferenceName.Length - 9);

        // Get the largest resolution
        int currentMaxDimension = Mathf.Max(Screen.currentResolution.width, Screen.currentResolution.height);

        Debug.Log(String.Format("FontSwitcher - max dimension {0}, limit {1}", currentMaxDimension, 1024));

        if (currentMaxDimension > 1024)
        {
            fontReferenceName += "HD";
        }
        else
        {
            fontReferenceName += "SD";
        }

        fontReferenceName = CalletorPath.Combine("Atlases", fontReferenceName);

        UIFont fontReplacement = Resources.Load(fontReferenceName, typeof(UIFont)) as UIFont;

        Debug.Log("FontSwitcher - Replacement Font Name - " + fontReplacement.gameObject.name);

        RefFont.replacement = fontReplacement;
    }
    #endregion
}

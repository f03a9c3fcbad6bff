/*
 * Picks a resolution-specific replacement for the reference atlas when the object wakes. The
 * reference name loses its last nine characters, then gains "HD" when the larger screen dimension
 * exceeds 1024 or "SD" otherwise. The result is loaded from Resources under "Atlases".
 */
using System;
using UnityEngine;

public class AtlasSwitcher : CalletorBehaviour
{
    
    public UIAtlas RefAtlas;
    
    #region Singleton

    private static AtlasSwitcher mInstance = null;

    #endregion

    #region Magic Methods

    protected override void Awake()
    {
        base.Awake();

        // The name must have at least nine characters, or Remove throws.
        string atlasReferenceName = RefAtlas.gameObject.name;

        Debug.Log("AtlasSwitcher - Reference Atlas Name - " + atlasReferenceName);

        // Remove the last 9 characters "AtlasDPI1"
        atlasReferenceName = atlasReferenceName.Remove(atlasReferenceName.Length -9);

        // Get the largest resolution
        int currentMaxDimension = Mathf.Max(Screen.currentResolution.width, Screen.currentResolution.height);

        Debug.Log(String.Format("AtlasSwitcher - max dimension {0}, limit {1}", currentMaxDimension, 1024));

        // The test is strictly greater, so a 1024x768 screen gets SD and 1280x720 gets HD; for
        // example "GameAtlasDPI1" becomes "Game", then "GameHD".
        if (currentMaxDimension > 1024)
        {
            atlasReferenceName += "HD";
        }
        else
        {
            atlasReferenceName += "SD";
        }

        atlasReferenceName = CalletorPath.Combine("Atlases", atlasReferenceName);

        UIAtlas atlasReplacement = Resources.Load(atlasReferenceName, typeof(UIAtlas)) as UIAtlas;

        Debug.Log("AtlasSwitcher - Replacement Atlas Name - " + atlasReplacement.gameObject.name);

        RefAtlas.replacement = atlasReplacement;     
    }

    #endregion
}

using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Class that inherits from Behaviour and is used to set up and play the individual effects.
/// </summary>
public class BotEffectManager : CalletorBehaviour
{
	//! The asset path were the effects are in(there files with the extension .prefab)
    private const string cRecourcesFolder = "Effects"; 

    //! Dictionary here is used to store the loaded effects
    private Dictionary<string, BotEffect> mEffectsObject;
	
	//! the class is a singleton and this is our static instance that can be accessed from elsewhere in game
	private static BotEffectManager mInstance;
 
    /// <summary>
    /// Holds whichever instance ran Awake last, and stays null until one has.
    /// </summary>
    public static BotEffectManager Get
    {
        get { return mInstance; }
    }
 
    /// <summary>
    /// Unity default description reads: Awake is called when the script instance is being loaded.
    /// Implement this method to execute initialization code when a new object becomes active.  
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
		
		//* Init the instance
        mInstance = this;
    }
 
    /// <summary>
    /// Unity default description reads: Start is called just before any of the Update methods is called the first time.
    /// Implement this method to execute behavior during the first frame this script is active
    /// </summary>
    void Start ()
    {
		
        //* Load all the assets in the effects folder.
        UnityEngine.Object[] loadedAssets = Resources.LoadAll(cRecourcesFolder);
 
        //* Create our dictionary.
        mEffectsObject = new Dictionary<string, BotEffect>();
 
        //* Create a buffer for the GameObjects in case one of the loaded object is not a GameObject.
        GameObject gameObject = null;
		
        // Loop through all the assets.
        foreach (UnityEngine.Object o in loadedAssets)
        {
            //* Check to see if the asset is a GameObject.
            if (o.GetType().Equals(typeof(GameObject)))
            {
                // Cast the Object to the GameObject.
                gameObject = (GameObject)o;
				
				//* Get the component from the game object we just loaded
				BotEffect effectToRegister = gameObject.GetComponent(typeof(BotEffect)) as BotEffect;
 
                //* Add it to our dictionary.
                if (effectToRegister != null)
                {
                    // Keys are prefab names, so two effect prefabs with the same name make Add
                    // throw and stop the rest of the folder from loading.
                    mEffectsObject.Add(gameObject.name, effectToRegister);
                }
            }
        }

    }
	
    /// <summary>
    /// Unity Default DESC reads: OnDestroy is called when the MonoBehaviour will be destroyed.
    /// Implement this method to execute behavior when the script/gameobject is destroyed.
    /// </summary>
    void OnDestroy()
    {
		
        
    }

    /// <summary>
    /// Method that is used to get the prefab of an effect game object
    /// Note that this method never instantiate a game object itself
    /// </summary>
    /// <param name="EffectName"> Name of the effect that is requesting</param>
    /// <returns>Reference to the requested effect game object</returns>
    public GameObject GetEffectPrefab(string EffectName)
    {
        // Lookups before Start has filled the dictionary hit a null dictionary, so callers must
        // wait until after the first frame.
        BotEffect outputEffect;
        bool found = mEffectsObject.TryGetValue(EffectName, out outputEffect);

        if (found)
        {
           return outputEffect.gameObject;
        }

        // Unknown names return null rather than throwing, so callers must check the result.
        return null;
    }
}

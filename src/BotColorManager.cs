using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This class is used to take color sets from the P31_Resources folder and apply them to prefabs.
/// just like the IconColorManger
/// </summary>
public class BotColorManager : CalletorBehaviour 
{
	//------------------------------------------
	// Public Enums
	//------------------------------------------
	public enum ColorSet
	{
		Set01,
		Set02,
		Set03,
		Set04,
		Set05,
	};

	//------------------------------------------
	// Private Attributes
	//------------------------------------------
	readonly string sSet1 = "BotTextureSet/Set1";
	readonly string sSet2 = "BotTextureSet/Set2";
	readonly string sSet3 = "BotTextureSet/Set3";
	readonly string sSet4 = "BotTextureSet/Set4";
	readonly string sSet5 = "BotTextureSet/Set5";

	//------------------------------------------
	// Static Attributes
	//------------------------------------------
	static BotColorManager mInstance;

	//------------------------------------------
	// Public Attributes
	//------------------------------------------
	public List<Texture2D> LoadedTextureSet1;
	public List<Texture2D> LoadedTextureSet2;
	public List<Texture2D> LoadedTextureSet3;
	public List<Texture2D> LoadedTextureSet4;
	public List<Texture2D> LoadedTextureSet5;

	public bool test = false;

	public static BotColorManager Get()
	{
		return mInstance;
	}

	protected override void Awake()
	{
		base.Awake();

		// The last instance to wake wins; Get returns null until some instance has woken.
		mInstance = this;

		LoadedTextureSet1 = LoadTextureSet(sSet1); 
		LoadedTextureSet2 = LoadTextureSet(sSet2); 
		LoadedTextureSet3 = LoadTextureSet(sSet3); 
		LoadedTextureSet4 = LoadTextureSet(sSet4); 
		LoadedTextureSet5 = LoadTextureSet(sSet5); 
	}

	List<Texture2D> LoadTextureSet(string path)
	{
		List<Texture2D> listTextures = new List<Texture2D> ();

		// Every asset under the path is cast to Texture2D, so a non-texture asset there throws
		// InvalidCastException.
		Object[] textureSetInfo = Resources.LoadAll(path);

		foreach (Object o in textureSetInfo)
		{
			listTextures.Add((Texture2D)o);
		}

		return listTextures;
	}

	public void Update()
	{
		// Unloads all five sets and nulls their lists. They are only reloaded in Awake, so
		// ConfigureBot must not run after this.
		if (test)
		{
			test = false;
			foreach (Texture2D texture in LoadedTextureSet1)
			{
				Resources.UnloadAsset(texture);
			}
			LoadedTextureSet1 = null;
			
			foreach (Texture2D texture in LoadedTextureSet2)
			{
				Resources.UnloadAsset(texture);
			}
			LoadedTextureSet2 = null;
			
			foreach (Texture2D texture in LoadedTextureSet3)
			{
				Resources.UnloadAsset(texture);
			}
			LoadedTextureSet3 = null;
			
			foreach (Texture2D texture in LoadedTextureSet4)
			{
				Resources.UnloadAsset(texture);
			}
			LoadedTextureSet4 = null;
				
			foreach (Texture2D texture in LoadedTextureSet5)
			{
				Resources.UnloadAsset(texture);
			}
			LoadedTextureSet5 = null;
		}
	}
	//------------------------------------------
	// Public Functions
	//------------------------------------------
	/// <summary>
	/// So replace the texture for each child.  This is rather clunky but there is not much detail about the mesh renderers etc and hence the mesh 
	/// structure is not stored with just the theme.
	/// </summary>
	/// <param name="bot">bot to assaign the materials</param>
	/// <param name="colorSet">User configured Color Selection</param>
	/// <param name="applyAll">unused</param>
	public void ConfigureBot(BotVisualsConfig bot, ColorSet colorSet, bool applyAll = false)
	{
		// Iterate all the MeshRenderers
		List<Texture2D> listTextureSet;

		switch (colorSet)
		{
			case ColorSet.Set01:
				listTextureSet = LoadedTextureSet1;
				break;
			case ColorSet.Set02:
				listTextureSet = LoadedTextureSet2;
				break;

			case ColorSet.Set03:
				listTextureSet = LoadedTextureSet3;
				break;
			
			case ColorSet.Set04:
				listTextureSet = LoadedTextureSet4;
				break;
				
			case ColorSet.Set05:
				listTextureSet = LoadedTextureSet5;
				break;
				
			// An unknown set gives an empty list, which leaves every renderer unchanged.
			default:
				listTextureSet = new List<Texture2D>();
				break;
		}

		// Passing false skips inactive children, so hidden parts keep their old textures.
		MeshRenderer[] meshRenderers = bot.MeshRoot.GetComponentsInChildren<MeshRenderer>(false);
		foreach (MeshRenderer mesh in meshRenderers)
		{
			foreach (Texture2D t in listTextureSet)
			{
				// Reading mesh.material gives this renderer its own material copy, so other
				// objects sharing the material are not recoloured.
				Texture theMat = mesh.material.GetTexture("_MainTex");
				
				// A material with no main texture ends the search for this renderer only.
				if (theMat == null)
				{
					Debug.LogWarning("Skip Material with null texture. Material Name " + mesh.material.ToString());
					break;
				}

				// Matching is by name, so each set's textures must be named like the textures they
				// replace. The first match wins.
				if (theMat.name.Equals(t.name))
				{
					// This the part matched.  Change the material's texture
					mesh.material.SetTexture("_MainTex", t as Texture);
					break;
				}
			}
		}
	}
}

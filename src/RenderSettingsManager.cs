/*
 * Keeps a copy of the scene's render settings in serialised fields and pushes them to
 * RenderSettings and LightmapSettings. The copied settings are fog, ambient light, skybox, halo
 * and flare strength, and far lightmaps. Because the component runs in edit mode, Reset copies the
 * current scene values into the fields when it is added or reset. Awake applies the fields
 * whenever the object loads. OnDestroy clears the lightmaps and unloads unused assets.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RenderSettingsManager : MonoBehaviour {
	
	//FOG
	public bool fog;
	public Color fogColor;
	public FogMode fogMode;
	public float fogDensity;
	public float fogStartDistance;
	public float fogEndDistance;
	
	
	//AMBIENT LIGHT
	public Color ambientLight;
	
	
	//SKYBOX
	public Material skyboxMaterial;
	
	
	//HALO AND FLARES
	public float haloStrength;
	public float flareStrength;
	
	//LIGHTMAP
	public Texture2D[] lightmapFar;


    //SINGLETON
    private static RenderSettingsManager mInstance = null;
    private void Awake()
    {
        mInstance = this;

        // Applies the stored fields every time the object loads, in play mode or in the editor.
        ApplySettings();
    }

    private void OnDestroy()
    {
        // An empty lightmap array drops the references, so UnloadUnusedAssets can free those
        // textures.
        LightmapSettings.lightmaps = new LightmapData[0];
        Resources.UnloadUnusedAssets();
    }

    private void Reset()
    {
        LoadSettings();
    }

    void Update() {
    }

    private void CheckForChanges()
    {
        if (LightmapSettings.lightmaps.Length == lightmapFar.Length)
        {
            for (int i = 0; i < LightmapSettings.lightmaps.Length; i++)
            {
            }
        }
    }
	
	
	public void LoadSettings() {
		fog = RenderSettings.fog;
		fogColor = RenderSettings.fogColor;
		fogMode = RenderSettings.fogMode;
		fogDensity = RenderSettings.fogDensity;
		fogStartDistance = RenderSettings.fogStartDistance;
		fogEndDistance = RenderSettings.fogEndDistance;
		ambientLight = RenderSettings.ambientLight;
		skyboxMaterial = RenderSettings.skybox;
		haloStrength = RenderSettings.haloStrength;
		flareStrength = RenderSettings.flareStrength;
		
		// Only the far lightmap of each entry is kept, in an array sized to the scene's current
		// lightmap count.
		lightmapFar = new Texture2D[LightmapSettings.lightmaps.Length];	
		for(int i=0; i<LightmapSettings.lightmaps.Length; i++) {
			lightmapFar[i] = LightmapSettings.lightmaps[i].lightmapFar;
		}
	}
	
	
	public void ApplySettings() {
		RenderSettings.fog = fog;
		RenderSettings.fogColor = fogColor;
		RenderSettings.fogMode = fogMode;
		RenderSettings.fogDensity = fogDensity;
		RenderSettings.fogStartDistance = fogStartDistance;
		RenderSettings.fogEndDistance = fogEndDistance;
		RenderSettings.ambientLight = ambientLight;
		RenderSettings.skybox = skyboxMaterial;
		RenderSettings.haloStrength = haloStrength;
		RenderSettings.flareStrength = flareStrength;

        // Rebuilds one LightmapData per stored texture, with only lightmapFar set.
        LightmapData[] data = new LightmapData[lightmapFar.Length];

        for (int i = 0; i < lightmapFar.Length; i++)
        {
            LightmapData lmapdata = new LightmapData();
            lmapdata.lightmapFar = lightmapFar[i];
            data[i] = lmapdata;
        }

        LightmapSettings.lightmaps = data;
    }
	
	
	
}

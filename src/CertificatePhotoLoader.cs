using UnityEngine;

/// <summary>
/// Shows the stored photo on this renderer, hiding the renderer when the photo is missing or too
/// small.
/// </summary>
public class CertificatePhotoLoader : MonoBehaviour
{
    private const int MIN_SIZE = 32;
    private static Texture2D mTexture = null;
	
	// Use this for initialization
	void Start ()
    {

	}
	
	void OnEnable()
	{
		LoadImage();
	}
	
    void OnDisable()
    {
        // The texture is detached before releasing so the material holds no reference to the
        // released texture.
        Texture currentTexture = renderer.material.mainTexture;
        renderer.material.mainTexture = null;

        if (currentTexture != null && currentTexture == mTexture)
            Destroy(currentTexture);
        else
            Resources.UnloadAsset(currentTexture);
    }
    
	public void LoadImage ()
    {
	    mTexture = PhotoManager.LoadImage();
		
		// Lets not load texture if the bytes were bad in the first place.
		if (null == mTexture || mTexture.width < MIN_SIZE || mTexture.height < MIN_SIZE)
		{
			renderer.enabled = false;
            return;
		}
	    
	    renderer.material.mainTexture = mTexture;
        renderer.enabled = true;
	}
}

/*
 * Shows the signed-in player's photo on this UITexture's material. The photo is loaded once on
 * start and again each time the authentication manager raises PhotoLoaded, read from the file path
 * the manager exposes.
 */
using UnityEngine;

public class ShowPlayerAvatar : CalletorBehaviour 
{
#region Attributes

	private	Material mAvatarMaterial;
	#endregion
	
#region Overrides


	// Use this for initialization
	protected override void Awake () 
	{
		base.Awake();
	}
	
	void Start () 
	{
		mAvatarMaterial = GetComponent<UITexture>().material;

		AuthenticationManager.Get.PhotoLoaded += new AuthenticationManager.EventHandler(HandleAuthenticationManagerGetPhotoLoaded);
		LoadPhoto();
	}

	void HandleAuthenticationManagerGetPhotoLoaded (object sender, System.EventArgs e)
	{
		LoadPhoto();
	}

	void LoadPhoto()
	{
		// Returns without change when no path is set or the file is absent, so the current texture
		// stays.
		if (string.IsNullOrEmpty(AuthenticationManager.Get.PlayerPhoto) || !System.IO.File.Exists(AuthenticationManager.Get.PlayerPhoto))
		{
			return;
		}

		// LoadImage resizes the texture to the decoded image, so the initial 4x4 size is not kept.
		Texture2D playerTexture = new Texture2D(4,4);
		System.IO.FileStream file_stream = new System.IO.FileStream (AuthenticationManager.Get.PlayerPhoto, System.IO.FileMode.Open, System.IO.FileAccess.Read);
		byte[] bytes = new byte [file_stream.Length];
		file_stream.Read(bytes, 0, (int)file_stream.Length);
		file_stream.Close();
		playerTexture.LoadImage(bytes);

		mAvatarMaterial.mainTexture = playerTexture;
	}

	void Update () 
	{
		
	}

	void OnDestroy()
	{
		AuthenticationManager.Get.PhotoLoaded -= new AuthenticationManager.EventHandler(HandleAuthenticationManagerGetPhotoLoaded);
	}
#endregion
}

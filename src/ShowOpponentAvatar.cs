using UnityEngine;

/// <summary>
/// Shows the opponent's photo on a UITexture using its own material copy.
/// </summary>
public class ShowOpponentAvatar : CalletorBehaviour 
{
#region Attributes
	
	private Texture mAvatarTexture;
	private Material mAvatarMaterial;
	private MatchDisplayInfo mMatchDisplayInfo;
#endregion
	
#region Overrides
	
	// Use this for initialization
	protected override void Awake () 
	{
		base.Awake();
	}
	
	void Start () 
	{	
		// Copies the material so setting a texture here does not alter other widgets sharing it.
		mAvatarMaterial = new Material(base.GetComponent<UITexture>().material);
		base.GetComponent<UITexture>().material = mAvatarMaterial;
	}
#endregion

#region Methods
	public void SetOpponentPhoto(MatchDisplayInfo info)
	{
		// A missing opponent texture leaves the current image in place.
		if (info.OpponentTexture != null)
		{
			base.GetComponent<UITexture>().material.mainTexture = info.OpponentTexture;
		}
	}
	
	/// <summary>
	/// Disabling this component destroys the whole GameObject, so it cannot be re-enabled.
	/// </summary>
	void OnDisable()
	{
		// Make sure we clean the old image out of memory as we dont need it anymore
		Destroy(base.gameObject);
	}
#endregion
}

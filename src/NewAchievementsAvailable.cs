using UnityEngine;

/// <summary>
/// Shows its sprite only when there are unseen achievements, checked once after each enable.
/// </summary>
public class NewAchievementsAvailable : MonoBehaviour 
{
	UISprite mSprite;
	UISprite Sprite
	{
		get
		{
			if (mSprite != null)
				return mSprite;

			mSprite = gameObject.GetComponent<UISprite>();
			return mSprite;
		}
		set
		{
			mSprite = value;
		}
	}
	
	bool mNeedUpdate;
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (!mNeedUpdate)
			return;
		
		// Retries every frame until the manager exists.
		if (AchievementsManager.Get == null)
			return;
			
		bool show = AchievementsManager.Get.HasNewAchievements();
		Sprite.enabled = show;
		
		mNeedUpdate = false;	
	}
	
	void OnEnable()
	{
		//! Always hide by default
		Sprite.enabled = false;
		mNeedUpdate = true;
	}
}

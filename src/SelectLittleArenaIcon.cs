/*
 * An arena icon that, when clicked, writes its index into the SelectArena on "ArenaIcon" and shows
 * the selected background; the icon with index 0 starts out selected.
 */
using UnityEngine;

public class SelectLittleArenaIcon : CalletorBehaviour 
{
	UISprite mLittleArenaIconBackGround;
	public int CurrentArrayIndex;
	SelectArena mSelectArena;
	
	protected override void Awake()
	{
		base.Awake();
	}
	
	// Use this for initialization
	void Start() 
	{
		mSelectArena = GameObject.Find ("ArenaIcon").GetComponent<SelectArena>();
		if (CurrentArrayIndex!=0)
		{
			return;
		}
		GetComponent<UISprite>().spriteName = "SelectedLevelBG";
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}
	
	void OnClick()
	{
		mSelectArena.CurrentArrayIndex = CurrentArrayIndex;
		GetComponent<UISprite>().spriteName = "SelectedLevelBG";
	}
}

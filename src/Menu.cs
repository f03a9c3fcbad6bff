/*
 * Abstract base for every menu screen driven by MenuManager. Subclasses implement Initialise,
 * which the manager calls each time a menu is shown, and the manager records each show or hide
 * through SetState as Maximised or OffScreen.
 */
using System.Xml.Serialization;

public abstract class Menu : CalletorBehaviour
{
	public enum MenuType
	{
		MainMenu,
		NewsMenu,
		HackitsuIntroMenu,
		SplashScreenMenu,
		OptionsMenu,
		LobbyMenu,
		ChopShopMenu,
		NewGameMenu,
		QuickPlay,
		DojoMenu,
		PreviousMenu,
		CreditsMenu,
		OptionsMenuPlayer,
		ChallengesMenu,
		DifficultyMenu,
		LoginMenu,
		Leaderboards,
		Achievements,
		FriendsMenu,
		AccountMenu,
		MarketPlaceMenu,
	}
	
	public enum MenuState
	{
		NotSet,
		OffScreen,
		Minimised,
		Maximised
	}
	
	/// <summary>
	/// Starts as NotSet, the enum's first value, until SetState is called.
	/// </summary>
	private MenuState mState;
        
    protected Menu()
        : base()
    {
    }

    // Awake is called when the script instance is being loaded
    protected override void Awake()
    {
        base.Awake();
    }
	
	public abstract void Initialise();
	
	public void SetState(MenuState state)
	{
		mState = state;
	}
	
	public MenuState GetState()
	{
		return mState;
	}
}

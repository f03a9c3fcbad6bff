/// <summary>
/// This script is attached to the root ChopShopMenu game object in the inspector.
/// </summary>
public class ChopShopMenu : Menu
{
	
	public ChopShopMenu()
		: base()
	{
	}

    // Awake is called when the script instance is being loaded
	protected override void Awake()
	{
		base.Awake();
	}

	// Start is called just before any of the Update methods is called the first time
	public void Start()
	{
	}

	public void OnSubmit()
	{

	}
	
	public override void Initialise()
	{

	}
}

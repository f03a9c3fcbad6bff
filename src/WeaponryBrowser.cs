/// <summary>
/// Holds no behaviour beyond what the base class does in Awake.
/// </summary>
public class WeaponryBrowser : CalletorBehaviour
{
	

	#region public methods

	public WeaponryBrowser()
		: base()
	{
	}

	
	// Awake is called when the script instance is being loaded
	protected override void Awake()
	{
		

        base.Awake();
	}


	// Start is called just before any of the Update methods is called the first time
	void Start()
	{
	}


	// Update is called once per frame by Unity
	void Update()
	{
		
	}

	#endregion
}

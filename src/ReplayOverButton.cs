public class ReplayOverButton : CalletorBehaviour 
{
	/// <summary>
	/// None is the default value of a new field.
	/// </summary>
	public enum ReplayOverType
	{
		None,
		retry,
		back
	}
	
	public ReplayOverType replayOverType;
	
	protected override void Awake()
	{
		base.Awake();
	}
	
	// Use this for initialization
	void Start() 
	{
	
	}
	
	// Update is called once per frame
	void Update() 
	{
	
	}
	
	void OnClick()
	{
		switch (replayOverType)
		{
		case ReplayOverType.retry:
			break;
		case ReplayOverType.back:	
			break;
		default:
			break;
		}
	}
}

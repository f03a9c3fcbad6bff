public class MoveContainerToCenter : CalletorBehaviour 
{
	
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
	
	/// <summary>
	/// Acts only on release, and only while this component is enabled.
	/// </summary>
	void OnPress(bool isPress)
	{
		if((enabled == true) && (isPress == false))
		{
			ScrollPanelManager.Get.ReleaseFingerOnDraggablePanel();
		}
	}
}

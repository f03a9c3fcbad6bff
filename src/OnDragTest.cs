public class OnDragTest : CalletorBehaviour 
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
	/// Records that a drag happened on the browser.
	/// </summary>
	private void OnDrag()
	{
		HakitsuBrowser.Get.Isdragging = true;
	}
}

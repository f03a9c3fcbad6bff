/// <summary>
/// Routes a press on the send-failed popup to PopUpManager according to its set type: retry
/// notifies a send retry, send notifies a cancel, and None does nothing.
/// </summary>
public class SendFailedButton : CalletorBehaviour 
{
	public enum SendFailedType
	{
		None,
		retry,
		send
	}
	
	public SendFailedType sendFailedType;
	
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
		switch (sendFailedType)
		{
		case SendFailedType.retry:
			PopUpManager.Get.NotifySendRetryClicked();
			break;
		case SendFailedType.send:	
			PopUpManager.Get.NotifyCancelClicked();
			break;
		default:
			break;
		}
	}
}

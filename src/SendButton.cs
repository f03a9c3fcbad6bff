/// <summary>
/// Forwards a press to the send handler, then disables this component.
/// </summary>
public class SendButton : CalletorBehaviour
{
	public void OnClick()
	{
		DojoMenuManager.Get.SendClicked ();
		this.enabled = false;
	}
}

/// <summary>
/// Passes a press to DojoMenuManager's retry handler, then disables this component.
/// </summary>
public class RetryButton : CalletorBehaviour
{
	public void OnClick()
	{
		DojoMenuManager.Get.RetryClicked ();
		this.enabled = false;
	}
}

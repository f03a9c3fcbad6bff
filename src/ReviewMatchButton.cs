/// <summary>
/// Forwards each press to DojoMenuManager's review-match handler.
/// </summary>
public class ReviewMatchButton : CalletorBehaviour 
{
	public void OnClick()
	{
		DojoMenuManager.Get.ReviewMatchClicked ();
	}
}

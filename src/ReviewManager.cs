/*
 * Drives a review flow of three child popups (an entry prompt, a positive page and a problem page)
 * and shows at most one of them at a time. Start finds the children, hides them all and only then
 * publishes the instance, so Get is null before Start. Other handlers request an app review, offer
 * a share composer or open a feedback e-mail.
 */
using UnityEngine;

public class ReviewManager : MonoBehaviour {
	private GameObject mEntryPopup;
	private GameObject mPositivePopup;
	private GameObject mNegativePopup;
	
	private GameObject mReviewMessage;
	private GameObject mNoReviewButton;
	
	private static ReviewManager mInstance = null;
	public static ReviewManager Get
	{
		get { return mInstance; }
	}

	// Use this for initialization
	void Start () {
		// FindChild returns null for a missing child, so each of these names must exist under this
		// object or Start throws.
		mEntryPopup = transform.FindChild("ReviewPopup").gameObject;
		mPositivePopup = transform.FindChild("PositiveReview").gameObject;
		mNegativePopup = transform.FindChild("NegativeReview").gameObject;

		mEntryPopup.SetActive(false);
		mPositivePopup.SetActive(false);
		mNegativePopup.SetActive(false);
		
		mInstance = this;
	}
	
	public void PopupReview() {
		mEntryPopup.SetActive(true);
		mPositivePopup.SetActive(false);
		mNegativePopup.SetActive(false);
	}
	
	public void OnLike() {
		mEntryPopup.SetActive(false);
		mPositivePopup.SetActive(true);
		mNegativePopup.SetActive(false);
	}
	
	public void OnProblem() {
		mEntryPopup.SetActive(false);
		mPositivePopup.SetActive(false);
		mNegativePopup.SetActive(true);
	}
	
	public void OnReview() {
		EtcManager.Get.AskForReview();
	}
	
	public void OnFacebook()
	{
		// Check whether we can use the FB composer
		if(SocialManager.Get.FbCanUserUseComposer())
		{
			return;
		}
		
		MessageBox.Show(
			TextManager.Get.RequestText("CERTIFICATE_LOG_INTO_FACEBOOK"),
			true, 
			false,
			new Vector3(0,0,0),
			MessageBox.Anchor.Center,
			600,  // width
			180); // height

	}
	
	public void OnCancel() {
		mEntryPopup.SetActive(false);
		mPositivePopup.SetActive(false);
		mNegativePopup.SetActive(false);
	}
	
	void OpenEmailWarning() {
		MessageBox.Show(
			TextManager.Get.RequestText("EMAIL_ACCOUNT_NOT_SET_UP_IOS"),
			true, 
			false,
			new Vector3(0,0,0),
			MessageBox.Anchor.Center,
			600,  // width
			180); // height
	}
	
	void OnEmail()
	{
		if(!EtcManager.Get.MailComposerAvailable())
		{
			OpenEmailWarning();
			return;
		}
	
		string subject = "Hakitzu Feedback";
		string body = "Hakitzu Elite";
		string version = HakitsuManager.VersionNumber;
		string language = Application.systemLanguage.ToString();
		string deviceModel = SystemInfo.deviceModel;
		string operatingSystem = SystemInfo.operatingSystem;

		// Ten leading newlines leave room for the user's message above the app, version, language,
		// device and OS details.
		string fullBody = "\n\n\n\n\n\n\n\n\n\nApp Name: " + body +
						  "\nVersion: "  + version +
						  "\nLanguage: " + language +
						  "\nDevice: "   + deviceModel  +
						  "\nOS Version: " + operatingSystem;
		
		EtcManager.Get.ShowMailComposer("support@gamestudio.example", subject, fullBody, false);
	}
}

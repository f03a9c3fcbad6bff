/*
 * Share button that renders the screenshot camera at half resolution, saves the image as a PNG
 * under the persistent data path, and posts it with a localized message through SocialManager. Its
 * visibility follows bot-slot changes. Enabling it hides it at once, which runs OnDisable and
 * subscribes it to slot changes. Each slot change then shows it unless the current slot is locked.
 */
using UnityEngine;

public class TakeScreenShot : CalletorBehaviour
{
	private GameObject mShareBtn;
	
	void Start ()
	{
		mShareBtn = gameObject;
	}
	
	void Update ()
	{
	}
	
	
	void OnClick()
	{
		ScreenShot();
	}
	
	void OnEnable()
	{
		// Deactivating here runs OnDisable, so the button stays hidden until a slot-change event
		// shows it.
		gameObject.SetActive(false);
	}
	
	void OnDisable()
	{
		// Subscription is renewed on every disable, so it is held only once.
		GUIChopShopEventManager.Get.ChangeCodeWalkerSlot -= HandleGUIChopShopEventManagerGetChangeCodeWalkerSlot;
		GUIChopShopEventManager.Get.ChangeCodeWalkerSlot += HandleGUIChopShopEventManagerGetChangeCodeWalkerSlot;
	}
	
	void OnDestroy()
	{
		GUIChopShopEventManager.Get.ChangeCodeWalkerSlot -= HandleGUIChopShopEventManagerGetChangeCodeWalkerSlot;
	}
	
	void HandleGUIChopShopEventManagerGetChangeCodeWalkerSlot (object sender, ChangeCodeWalkerEventArgs e)
	{
		// A locked slot keeps the button hidden.
		if(GUIChopShopBotSlotHandler.Get.IsCurrentSlotLocked) {
			gameObject.SetActive(false);
			return;
		}
		
		gameObject.SetActive(true);
		
	}
	
	//use this method make a screen shot
	void ScreenShot()
	{
	  	// Without composer access a message box is shown and nothing is captured.
	  	if(!SocialManager.Get.FbCanUserUseComposer()) {
			
			MessageBox.Show(TextManager.Get.RequestText("CERTIFICATE_LOG_INTO_FACEBOOK"),true,false,Vector3.zero,MessageBox.Anchor.Center, 600, 180);
			return;
		}
		
		// Returns before the button is hidden, so it stays visible.
		if(PlayerManager.Get.CurrentPurchases == null)
			return;
		
		 mShareBtn.SetActive(false);
	
		// Needs a GameObject named "ScreenshotCamera" with a Camera component; otherwise this
		// throws.
		GameObject c = GameObject.Find("ScreenshotCamera");
        Camera cam = c.GetComponent<Camera>();		
		
		cam.enabled = true;
		
		// Disable scaling / cropping
		Rect origRect = cam.rect;
		cam.rect = new Rect(0f, 0f, 1f, 1f);
		
		// Half the screen size; for example, 1920×1080 gives 960×540.
		int resWidth = Screen.width/2;
		int resHeight = Screen.height/2;
		
		
		RenderTexture rt = new RenderTexture(resWidth, resHeight, 24);
		Texture2D photo = new Texture2D(resWidth, resHeight, TextureFormat.RGB24, false);
		
		cam.targetTexture = rt;
		cam.Render();
		
		// Cleanup
		cam.targetTexture = null;
		cam.rect = origRect;
		
		// ReadPixels reads from the active render texture, so rt is made active for the read and
		// reset afterwards.
		RenderTexture.active = rt;
		photo.ReadPixels(new Rect(0,0,resWidth, resHeight), 0,0);
		RenderTexture.active = null;
		Destroy(rt);
		cam.enabled = false;
		
		
        // Get the raw data from the new texture (the format that Facebook needs)
        byte[] rawData = photo.EncodeToPNG();
        
        // Write to a file
        System.IO.File.WriteAllBytes(Application.persistentDataPath + "/fb.png", rawData);	
		
		// The localized template receives the active bot config name and the post-link text as its
		// two arguments.
		string shareMsg = string.Format(TextManager.Get.RequestText("FACEBOOK_SHARE"),
			GUIChopShopBotSlotHandler.Get.GetActiveBotConfigsName(), 
			TextManager.Get.RequestText("FACEBOOK_POST_URL"));

        // The post result is ignored, and the button is re-shown either way.
        if(!SocialManager.Get.FbPostImage(shareMsg,Application.persistentDataPath + "/fb.png")) {
        }
		
		mShareBtn.SetActive(true);
	}
	
			
}

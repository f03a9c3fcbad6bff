using UnityEngine;

/// <summary>
/// Shows one word of the selected bot's name, in upper case.
/// </summary>
public class SelectedBotName : CalletorBehaviour
{
	public bool firstName;

	private bool mIsFirstFrame = true;
	
	private UILabel mBotName;

	protected override void Awake()
	{
		base.Awake();
	}

	// Use this for initialization
	void Start () 
	{
		DojoManager.Get.BotSelected += OnBotSelected;

		mBotName = gameObject.GetComponent<UILabel>();
	}

	private void OnBotSelected (object sender, BotSelectedArgs e)
	{
		UpdateText ();
	}

	private void UpdateText ()
	{
		if (DojoManager.Get.SelectedBotState == null)
		{
			mBotName.text = string.Empty;
		}
		else
		{
			// Splits on spaces; a name with one word has no index 1, so the second-name label
			// is left empty.
			string[] botName = DojoManager.Get.SelectedBotState.BotName.Split(new char[]{' '});
			
			if (firstName)
			{
				mBotName.text = botName[0].ToUpper();
			}
			else
			{
				mBotName.text = botName.Length > 1 ? botName[1].ToUpper() : string.Empty;
			}
		}
	}	
	
	// Update is called once per frame
	void Update () 
	{
		// Runs one refresh on the first Update so the label matches a selection made before Start
		// subscribed.
		if (mIsFirstFrame == true)
		{
			UpdateText();
			mIsFirstFrame = false;
		}
	}
	
	private void OnDisable()
	{
	}
}

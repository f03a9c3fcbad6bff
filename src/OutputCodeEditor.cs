/*
 * Controls the panels under the code editor output: an error panel that plays a sound, a debug
 * panel, a core info panel, a respawn-turn warning and the background tint. Awake finds each one
 * by a fixed child name, hides the respawn warning and stores the static instance that Get
 * returns. Showing an error tints the background red. Showing the debug or core info panel sets it
 * back to white, while hiding either one leaves the tint as it is.
 */
using UnityEngine;


public class OutputCodeEditor : CalletorBehaviour
{
    private UISlicedSprite mBackground;
    private UILabel mErrorLabel;
    private UILabel mRespawnLabel;

    private GameObject mErrorPanel;
    private GameObject mDebugPanel;
    private GameObject mCoreInfoPanel;
    private GameObject mRespawnWarning;

    private static OutputCodeEditor sInstance;
    
    //==========================================================================================
    // Properties
    //==========================================================================================
    public static OutputCodeEditor Get 
    { 
        get { return sInstance; } 
    }
    
    //==========================================================================================
    // Unity Methods
    //==========================================================================================
    protected override void Awake()
    {
        base.Awake();

        // Each of these child names must exist under this object, or the lookup returns null and
        // Awake throws.
        mBackground = transform.FindChild("Background").GetComponent<UISlicedSprite>();
        mErrorPanel = transform.FindChild("ErrorPanel").gameObject;
        mErrorLabel = mErrorPanel.transform.FindChild("ErrorLabel").GetComponent<UILabel>();
        mDebugPanel = transform.FindChild("DebugPanel").gameObject;
        mCoreInfoPanel = transform.FindChild("CoreInfoPanel").gameObject;
        mRespawnWarning = transform.FindChild("RespawnWarning").gameObject;
        mRespawnLabel = mRespawnWarning.transform.FindChild("Label").GetComponent<UILabel>();
        ShowRespawnWarning(false);

        // The instance is set last, so Get stays null if any lookup above fails.
        sInstance = this;
    }

    private void Start()
    {
    }

    private void Update()
    {
    }

    //==========================================================================================
    // Methods
    //==========================================================================================
    public void ShowRespawnWarning(bool show, int turns = 0)
    {
        mRespawnWarning.SetActive(show);

        if (show)
        {
            // The turns argument is only used when showing. For example, turns 3 fills the first
            // placeholder of DOJO_RESPAWN_LABEL with 3.
            mRespawnLabel.text = string.Format(TextManager.Get.RequestText("DOJO_RESPAWN_LABEL"), turns);
        }
    }

    public void HideErrorPanel()
    {
        // Hiding the error does not reset the background, so it stays red until the debug or core
        // info panel is shown.
        mErrorLabel.text = string.Empty;
        mErrorPanel.SetActive(false);
    }

    public void ShowErrorPanel(string errorText)
    {
        mBackground.color = Color.red;
        mErrorLabel.text = errorText;
        
        mErrorPanel.SetActive(true);
        // The error panel's own AudioSource plays each time an error is shown.
        mErrorPanel.audio.Play();
    }
    
    public void ShowDebugPanel(bool show)
    {
        if (show)
        {
            mBackground.color = Color.white;
        }

        mDebugPanel.SetActive(show);
    }
    
    public void ShowCoreInfoPanel(bool show)
    {
        if (show)
        {
            mBackground.color = Color.white;
        }

        mCoreInfoPanel.SetActive(show);
    }
}

/*
 * Shows the health of the core last chosen through DojoManager's CoreSelected event. Start
 * subscribes to that event and finds the child clip panel and the label on the object named Lives.
 * Update writes the current health to the label and slides the panel's clip range to shorten the
 * bar.
 */
using UnityEngine;

public class InfoCoreHealthBar : CalletorBehaviour
{
    UIPanel mClipPanel;
    UILabel mHealthLabel;

    PlayerCore mSelectedCore;

    int mMaxHealth;
    int mCurrentHealth;
    
    protected override void Awake()
    {
        base.Awake();
    }
    
    private void OnCoreSelected(object sender, CoreSelectedArgs e)
    {
        mSelectedCore = e.PlayerCore;
    }
    
    // Use this for initialization
    void Start()
    {
        // Start must run before a selection is made, or that selection is missed until the next
        // one.
        DojoManager.Get.CoreSelected += OnCoreSelected;
        mClipPanel = gameObject.GetComponentInChildren<UIPanel>();
        mHealthLabel = GameObject.Find("Lives").GetComponent<UILabel>();    
    }

    // Update is called once per frame
    void Update()
    {
        // Until a core is selected, the label and the clip keep their scene values.
        if (mSelectedCore != null)
        {
            mMaxHealth = mSelectedCore.MaxHealth;
            mCurrentHealth = mSelectedCore.CurrentHealth;

            float ratio = mCurrentHealth * 100f / mMaxHealth;
            mHealthLabel.text = mCurrentHealth.ToString();
            // The ratio now holds the missing percentage; for example, 60 of 100 health gives 40.
            ratio = 100.0f - ratio;
            // 40 percent missing moves the clip x to 40 * -155 / 100 = -62; full health gives 0
            // and empty health gives -155.
            mClipPanel.clipRange = new Vector4(ratio * -155.0f / 100.0f,     // x
                                                    mClipPanel.clipRange.y,     // y
                                                    mClipPanel.clipRange.z,     // z
                                                    mClipPanel.clipRange.w);    // w
        }
    }
}

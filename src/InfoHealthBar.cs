/*
 * Each frame, mirrors the health of DojoManager's selected bot into a label and a filled sprite.
 * The fill is current health over max health.
 */
using UnityEngine;

public class InfoHealthBar : CalletorBehaviour
{
    UIFilledSprite mHealthSprite;
    UILabel mHealthLabel;

    float mMaxHealth;
    float mCurrentHealth;

    protected override void Awake()
    {
        base.Awake();
    }

	// Use this for initialization
	void Start () 
    {
        // Both children are looked up by name under this transform, so a child named Health and
        // one named HealthLabel must exist.
        mHealthSprite = transform.FindChild("Health").GetComponent<UIFilledSprite>();
        mHealthLabel = transform.FindChild("HealthLabel").GetComponent<UILabel>();
	}

	// Update is called once per frame
	void Update () 
    {
        if (DojoManager.Get.SelectedBotState != null)
        {
            mMaxHealth = DojoManager.Get.SelectedBotState.MaxHealth;
            mCurrentHealth = DojoManager.Get.SelectedBotState.CurrentHealth;

            mHealthLabel.text = mCurrentHealth.ToString();

            // Both fields are floats, so the division keeps fractions: 30 of 120 gives a fill of
            // 0.25.
            mHealthSprite.fillAmount = mCurrentHealth / mMaxHealth;
        }
	}
}

/*
 * Drives a UISprite fill bar toward the fraction of the dojo's action points still unspent, easing
 * a quarter of the remaining gap each frame.
 */
using UnityEngine;

public class ActionPoints : CalletorBehaviour
{

    private UISprite mSprite;

    private float mWidthMax;


    protected override void Awake()
    {
        base.Awake();
    }

    // Use this for initialization
    void Start()
    {
        mSprite = this.gameObject.GetComponent<UISprite>();
        mWidthMax = mSprite.transform.localScale.x;
    }

    // Update is called once per frame
    void Update()
    {
        if ((!DojoManager.Get) || (!PlayerManager.Get.IsPlayerLoaded))
        {
            return;
        }

        float aviablePoints = GetAvalaiblePoints();
		
        // Zero available points returns before the division below, leaving the bar unchanged.
        if (aviablePoints == 0)
        {
            return;
        }
		
        float currentPointSpent = GetCurrentPointSpend();
        float diff = aviablePoints - currentPointSpent;

        if (diff < 0)
        {
            diff = 0;
        }

        float targetAmount = diff / aviablePoints;
		
        float current = mSprite.fillAmount;
        // Example: 10 available and 4 spent give a target of 0.6; from a full bar the next frame
        // sets 0.9. Overspending clamps the target at 0.
        float newAmount = Mathf.Lerp(current, targetAmount, 0.25f);
        mSprite.fillAmount = newAmount;
    }

    private float GetAvalaiblePoints()
    {
        return (float)DojoManager.Get.GetAvailableActionPoints();
    }

    private float GetCurrentPointSpend()
    {
        return (float)DojoManager.Get.GetCurrentActionPointSpend();
    }
}

/*
 * Shows remaining over available action points in a UILabel every frame, and blinks the label red
 * when more points are spent than are available.
 */
using UnityEngine;

public class ActionPointsLabel : CalletorBehaviour
{

    private UILabel mThisLabel;

    protected override void Awake()
    {
        base.Awake();
    }

    // Use this for initialization
    void Start()
    {
        mThisLabel = this.gameObject.GetComponent<UILabel>();
    }

    // Update is called once per frame
    void Update()
    {
        if ((!DojoManager.Get) || (!PlayerManager.Get.IsPlayerLoaded))
        {
            return;
        }

        uint aviablePoints = GetAvalaiblePoints();
        uint currentPointSpend = GetCurrentPointSpend();

        // The uint subtraction wraps when spending exceeds the budget, and the unchecked cast back
        // to int restores the negative value: 5 available and 7 spent shows "-2/5".
        int pointDiff = (int)(aviablePoints - currentPointSpend);
        mThisLabel.text = pointDiff + "/" + aviablePoints;

        if (pointDiff >= 0)
        {
            mThisLabel.color = Color.white;
            mThisLabel.enabled = true;
        }
        else
        {
            mThisLabel.color = Color.red;
            float timeSinceLoad = Time.timeSinceLevelLoad;
            // Within each second since the level loaded, the label is hidden for the first 0.25 s
            // and shown for the rest, which gives a once-per-second blink.
            float currentTimeCycle = timeSinceLoad % 1f;
            float timeToFlicker = 0.25f;
            bool show = false;
            if (currentTimeCycle >= timeToFlicker)
            {
                show = true;
            }
            mThisLabel.enabled = show;
        }
    }

    private uint GetAvalaiblePoints()
    {
        return DojoManager.Get.GetAvailableActionPoints();
    }

    private uint GetCurrentPointSpend()
    {
        return DojoManager.Get.GetCurrentActionPointSpend();
    }
}

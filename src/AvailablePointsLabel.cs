using UnityEngine;

public class AvailablePointsLabel : MonoBehaviour
{

    private UILabel mThisLabel;

    // Use this for initialization
    void Start()
    {
        mThisLabel = this.gameObject.GetComponent<UILabel>();
    }

    // Update is called once per frame
    void Update()
    {
        // Shows only what has been spent. There is no check for a missing DojoManager here.
        int currentPointSpend = (int)(DojoManager.Get.GetCurrentActionPointSpend());
        mThisLabel.text = "Action Points Used: " + currentPointSpend.ToString();
    }
}

/*
 * Holds the number of bytes the player has picked to convert into coding credits, and keeps two
 * labels showing that amount and the credit amount PurchaseManager computes for it. One instance
 * is reachable through Get. Buttons call IncBytesLabel, DecBytesLabel and ResetByteAmount, and
 * every change goes through ReplaceAmountLabels.
 */
using UnityEngine;

public class ConvertBytesToCCManager : CalletorBehaviour
{

    private UILabel mBytesAmountLabel;
    private uint mBytesAmount;

    private UILabel mCCAmountLabel;
    private uint mCCAmount;

    private UISprite mPlusIconButtonBox;
    private UISprite mPlusIconButtonSprite;

    private UISprite mMinusIconButtonBox;
    private UISprite mMinusIconButtonSprite;

    private static ConvertBytesToCCManager mInstance;

    public uint BytesAmount { get { return mBytesAmount; } }
    public static ConvertBytesToCCManager Get { get { return mInstance; } }

    protected override void Awake()
    {
        // Get returns whichever instance ran Awake last.
        mInstance = this;
        // GameObject.Find searches the whole scene by name and finds only active objects, so these
        // must be active when Awake runs.
        mPlusIconButtonBox = GameObject.Find("PlusIconButtonBox").GetComponent<UISprite>();
        mPlusIconButtonSprite = GameObject.Find("PlusIconButtonSprite").GetComponent<UISprite>();

        mMinusIconButtonBox = GameObject.Find("MinusIconButtonBox").GetComponent<UISprite>();
        mMinusIconButtonSprite = GameObject.Find("MinusIconButtonSprite").GetComponent<UISprite>();

        mBytesAmountLabel = GameObject.Find("AmountOfBytesLabel").GetComponent<UILabel>();
        mCCAmountLabel = GameObject.Find("AmountOfCCLabel").GetComponent<UILabel>();

        // Both amounts are still 0 here, so the labels start at 0 without asking PurchaseManager.
        mCCAmountLabel.text = mCCAmount.ToString();
        mBytesAmountLabel.text = mBytesAmount.ToString();

        base.Awake();
    }





    // Use this for initialization
    void Start() { }
	
	// Update is called once per frame
	void Update () {
	}

    void ReplaceAmountLabels()
    {
        mBytesAmountLabel.text = mBytesAmount.ToString();
        mCCAmount = PurchaseManager.Get.HowManyCCForBytes(mBytesAmount);
        mCCAmountLabel.text = mCCAmount.ToString();
    }    

    public void IncBytesLabel()
    {
        // Stepping stops once the amount reaches the player's current bytes; PurchaseManager
        // supplies the step size.
        if (mBytesAmount < PurchaseManager.Get.GetCurrentBytes())
        {
            mBytesAmount += PurchaseManager.Get.GetConversionIncrements();
            ReplaceAmountLabels();
        }
    }

    public void DecBytesLabel()
    {
        if(mBytesAmount > 0)
        {
            // The subtraction is done as int because a uint result would wrap to a huge value.
            // With 50 picked and a step of 100, 50 - 100 gives -50, so the method returns and the
            // amount stays 50.
            int deductValue = (int)mBytesAmount - (int)PurchaseManager.Get.GetConversionIncrements();

            if ( deductValue < 0 ) return;

            mBytesAmount -= PurchaseManager.Get.GetConversionIncrements();
            ReplaceAmountLabels();
        }
    }
    
	public void ResetByteAmount()
	{
		// Refreshing after zeroing also recomputes the credit label for 0 bytes.
		mBytesAmount = 0;
		ReplaceAmountLabels ();
	}
}

/*
 * Starts an in-app purchase of the product chosen by InappType when clicked, and shows that
 * product's formatted price. A click first checks that the device allows payments and then that
 * product data has arrived, and shows a popup if either check fails. The purchase-succeeded
 * subscription follows the enable state.
 */
using System;
using UnityEngine;

public class BuyBytesButton : CalletorBehaviour
{
    public IapType InappType;

    private UILabel mBytesLabel;
    private UILabel mPriceLabel;

    protected override void Awake()
    {  
        // Stays null when no active UILabel named PriceLabel exists under this object;
        // UpdatePriceLabel writes to it without checking.
        mPriceLabel = FindChildrenLabel("PriceLabel");
        
        base.Awake();
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}

    void OnEnable()
    {
        // Paired with the removal in OnDisable, so a disabled button keeps no handler on the
        // shared PurchaseManager.
        PurchaseManager.Get.PurchaseSucceeded += HandlePurchaseManagerGetPurchaseSucceeded;
    }

    void OnDisable()
    {
        PurchaseManager.Get.PurchaseSucceeded -= HandlePurchaseManagerGetPurchaseSucceeded;
    }


    void OnClick()
    {
        if (!IapManager.Get.CanMakePayments())
        {
            MessageBox.Show(TextManager.Get.RequestText("POPUP_INAPPPURCHASESDISABLED"), true, false, default(Vector3), MessageBox.Anchor.Center, 600, 180);
            return;
        }

        // Without product data no purchase is started, and the network-failure text is shown
        // instead.
        if (PurchaseManager.Get.GotProductData)
        {
            PurchaseManager.Get.Purchase(InappType);
        }
        else
        {
            MessageBox.Show(TextManager.Get.RequestText("POPUP_NETWORKFAILURE"), true, false, default(Vector3), MessageBox.Anchor.Center, 600, 180);
        }
    }

    public void UpdatePriceLabel()
    {
        ProductDetails pd = PurchaseManager.Get.GetProductDetails(InappType);
        // Uses the store's preformatted price string for InappType as it is.
        mPriceLabel.text = pd.FormattedPrice;
    }

    private UILabel FindChildrenLabel(string labelName)
    {
        // GetComponentsInChildren also checks this object itself and skips inactive objects. The
        // first label whose GameObject name matches is returned, and null comes back when none
        // matches.
        var array = gameObject.GetComponentsInChildren<UILabel>();

        foreach (var child in array)
        {
            if(child.name == labelName)
            {
                return child.gameObject.GetComponent<UILabel>();
            }
        }
        
        return null;    
    }

    void HandlePurchaseManagerGetPurchaseSucceeded(object sender, EventArgs e)
    {

    }
}

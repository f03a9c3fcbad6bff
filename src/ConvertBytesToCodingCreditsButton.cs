/*
 * Turns a click into one action on the byte-to-credit conversion screen, picked by the
 * ConvertBytesToCCType value set on the button. Open and close show or hide the CONVERTBYTES
 * market screen. Convert hands the amount held by ConvertBytesToCCManager to PurchaseManager, and
 * plus and minus step that amount. Open, close and convert also reset the amount to 0.
 */
using UnityEngine;

public class ConvertBytesToCodingCreditsButton : CalletorBehaviour
{
    /// <summary>
    /// NONE, and any value not listed in the switch, falls to the default case and does nothing.
    /// </summary>
    public enum ConvertBytesToCodingCreditsType
    {
        NONE,
        CLOSE_BYTE_CONVERSION_SCREEN,
        OPEN_BYTE_CONVERSION_SCREEN,
        CONVERT_BYTES,
        MINUS_BYTES,
        PLUS_BYTES,
    }

    public ConvertBytesToCodingCreditsType ConvertBytesToCCType;


	// Use this for initialization
	void Start () { } 
	
	// Update is called once per frame
	void Update () { } 

    void OnClick()
    {       
        switch (ConvertBytesToCCType)
        {
            case ConvertBytesToCodingCreditsType.OPEN_BYTE_CONVERSION_SCREEN:   
                //Must check if saleseng has been loaded
                if(PurchaseManager.Get.GotProductData)
                {
                    // The amount is reset after the screen is shown, so the screen opens at 0.
                    MarketMenuManager.Get.ShowOneMenuByType(MarketMenuManager.MarketScreenType.CONVERTBYTES);                    
					ConvertBytesToCCManager.Get.ResetByteAmount();
                }
                else
                {
                    MessageBox.Show(TextManager.Get.RequestText("POPUP_NETWORKFAILURE"), true, false, default(Vector3), MessageBox.Anchor.Center, 600, 180);
                }

                break;

            case ConvertBytesToCodingCreditsType.CLOSE_BYTE_CONVERSION_SCREEN:
                MarketMenuManager.Get.HideMenuByType(MarketMenuManager.MarketScreenType.CONVERTBYTES);
				ConvertBytesToCCManager.Get.ResetByteAmount();
                break;               

            case ConvertBytesToCodingCreditsType.CONVERT_BYTES:
                // This is read before ResetByteAmount below; reading it afterwards would pass 0 to
                // the conversion.
                uint selectedAmount = ConvertBytesToCCManager.Get.BytesAmount;
                PurchaseManager.Get.ConvertBytesToCodingCredits(selectedAmount);
                MarketMenuManager.Get.HideMenuByType(MarketMenuManager.MarketScreenType.CONVERTBYTES);
				ConvertBytesToCCManager.Get.ResetByteAmount();
                break;

            case ConvertBytesToCodingCreditsType.MINUS_BYTES:
                ConvertBytesToCCManager.Get.DecBytesLabel();                
                break;

            case ConvertBytesToCodingCreditsType.PLUS_BYTES:
                ConvertBytesToCCManager.Get.IncBytesLabel();
                break;

            default:
                break;
        }
	}
}

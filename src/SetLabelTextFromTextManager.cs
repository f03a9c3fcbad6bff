/*
 * On start, fills this UILabel with the localised text for TextXmlID, upper-cased when toUpper is
 * set, unless a TypeText component is present.
 */
using UnityEngine;

public class SetLabelTextFromTextManager : CalletorBehaviour {

#region Attributes
	public 	string 				TextXmlID;
	public 	bool				toUpper;
#endregion



#region Overrides 
	// Use this for initialization
	void Start ()
	{
		if(GetComponent<TypeText>() != null)
			return;
		
		UILabel label =  GetComponent<UILabel>();
		label.text = TextManager.Get.RequestText(TextXmlID);
		if (toUpper == true)
			label.text=label.text.ToUpper();
	}
#endregion

}

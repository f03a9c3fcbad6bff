/*
 * Wraps one input row on the social screens. It finds the UIInput and the optional ValidationText
 * and RedValidation labels under it, shows or hides both labels together, and writes messages into
 * ValidationText. CurrentFieldType is how SocialSubMenu picks which field gets a message.
 */
using UnityEngine;

public class UIField : CalletorBehaviour
{
    public enum FieldType
    {
        None,
        Email,
        User,
        Password,
        OldPassword,
        NewPassword,
        ChangeEmail
    }

    public FieldType CurrentFieldType;

    protected UILabel mValidationText;
    protected UILabel mRedValidation;
    private UIInput mUIInput;
    protected readonly string mValidationTextGameObjectName = "ValidationText"; 
    protected readonly string mRedValidationGameObjectName = "RedValidation";

	// Use this for initialization
    protected override void Awake()
    {
        base.Awake();      
        mUIInput = GetComponentInChildren<UIInput>();  
        
        // Either label may be missing; its field then stays null, and every later use checks for
        // that.
        GameObject g = FindChild(mValidationTextGameObjectName);
        
        if(g != null)
        {
            mValidationText = g.GetComponent<UILabel>();
        }
        
        g = FindChild(mRedValidationGameObjectName);
        
        if(g != null)
        {
            mRedValidation = g.GetComponent<UILabel>();
        }
    }

    void OnDisable () 
    {
        if(mUIInput != null) 
        {
            // On disable, the text shown by the input's label becomes its default text and the
            // typed value is cleared.
            mUIInput.defaultText = mUIInput.label.text;
            mUIInput.text = string.Empty;
        }
	}

    public void ShowValidation(bool enable)
    {
        if(mRedValidation != null)
        {
            mRedValidation.gameObject.SetActive(enable);
        }
        
        if(mValidationText != null)
        {
            mValidationText.gameObject.SetActive(enable);
        }
    }
    
    //This can only be called after the Awake is called
    public void SetValidationText(string validationText)
    {
        // Both labels are shown even though only ValidationText receives the message;
        // RedValidation keeps its own text.
        ShowValidation(true);
        
        if(mValidationText != null)
        {
            mValidationText.text = validationText;
        }        
    }    
}

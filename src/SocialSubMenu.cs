/*
 * Caches the UIField components under this menu, routes validation messages to them by field type,
 * and can hide every field's validation.
 */
using UnityEngine;

public class SocialSubMenu : CalletorBehaviour
{
    private UIField[] mFields;

    protected override void Awake()
    {
        base.Awake();
        // Inactive children are not collected, so a field must be active at Awake to receive
        // messages.
        mFields = gameObject.GetComponentsInChildren<UIField>();
    }    

    // Use this for initialization
	void Start ()
    {	 
	}
	
	// Update is called once per frame
	void Update ()
    {
	}   

    public void SetValidationText(UIField.FieldType fieldType, string text)
    {
        foreach (var field in mFields)
        {
            // Only the first field of the given type is updated; with no match nothing happens.
            if(field.CurrentFieldType == fieldType)
            {
                field.SetValidationText(text);
                break;
            }
        }         
    }


    public void Initialise()
    {
        // Null until Awake has run, so a call before then does nothing.
        if(mFields == null)
        {
            return;
        }
        
        foreach (var field in mFields)
        {
            field.ShowValidation(false);
        }
    }    
}

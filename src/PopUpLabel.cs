using UnityEngine;

/// <summary>
/// Sets the text of the first UILabel found on this object or its children.
/// </summary>
public class PopUpLabel : CalletorBehaviour {

#region Attributes
	private UILabel mUILabel;
#endregion

#region Overrides
	// Use this for initialization
	protected override void Awake () 
	{
		base.Awake();

		mUILabel = base.GetComponentInChildren<UILabel>();
	}
	
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
#endregion

#region Methods
	public void SetPopUpLabel(string text)
	{
		mUILabel.text = text;
	}
#endregion
}

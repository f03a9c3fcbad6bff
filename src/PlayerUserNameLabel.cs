using UnityEngine;

//this is a label that will set itself to the Player's Alias
public class PlayerUserNameLabel : CalletorBehaviour
{
    private UILabel mPlayerUserLabel;

    protected override void Awake()
    {
        base.Awake();
        //set my label
        mPlayerUserLabel = GetComponent<UILabel>();
    }

	// Use this for initialization
	void Start ()
	{

	}
    
	// Update is called once per frame
	void Update ()
	{
	}

    void OnEnable()
    {
        // The alias is read again on every enable, so the label follows account changes made while
        // it was hidden.
        if (AuthenticationManager.Get == null)
        {
            return;
        }

        //set my label
        mPlayerUserLabel.text = AuthenticationManager.Get.PlayerAlias;
    }
}

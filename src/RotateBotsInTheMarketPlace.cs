using UnityEngine;

public class RotateBotsInTheMarketPlace : CalletorBehaviour
{	
    public RotateBotsInTheMarketPlace()
    {
    }	
    
	// Assigns the required references on awake.
	protected override void Awake()
	{
		base.Awake();
	}
	
	// Start is called just before any of the Update methods is called the first time.
	void Start ()
	{
	}

	void Update ()
	{
		// Turns 1 degree per frame, so the speed depends on the frame rate.
		transform.Rotate(new Vector3(0, -1, 0));
	}	
}

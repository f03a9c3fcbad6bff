using UnityEngine;

/// <summary>
/// Empty behaviour that only forwards Awake.
/// </summary>
public class NewBehaviourScript : CalletorBehaviour {

	// Use this for initialization
	protected override void Awake () 
	{
		base.Awake ();
	}
}

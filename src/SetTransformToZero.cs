using UnityEngine;

/// <summary>
/// Do not attach this script to something during run time. Only use it in editor mode in the Inspector.
/// </summary>
public class SetTransformToZero : CalletorBehaviour
{
	public SetTransformToZero()
		: base()
	{
	}

    // Awake is called when the script instance is being loaded
	// this will ensure the child text box is always at 0,0,0
	protected override void Awake()
	{
		// Zeroed before base.Awake so the base class already sees the object at the origin.
		transform.localPosition = Vector3.zero;

        base.Awake();
	}

	private void Start()
	{
	}

    // Update is called once per frame by Unity
    void Update()
	{
	}
}

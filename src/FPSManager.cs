/*
 * Keeps one FPSManager as a static instance reachable through Get, and turns the object's Camera
 * and FPSGraphC components on or off together. Start switches both off, so the display stays
 * hidden until Toggle is called.
 */
using UnityEngine;

public class FPSManager : CalletorBehaviour
{
	// PRIVATE FIELDS //

	bool mActivated;

	//--------------------//

	// PRIVATE STATIC FIELDS //

	static FPSManager mInstance = null;

	//----------------------//

	// PUBLIC STATIC PROPERTIES //

	public static FPSManager Get
	{
		get
		{
			return mInstance;
		}
	}

	//--------------------------//

    // Overrides //

	protected override void Awake()
	{
		if (mInstance != null && mInstance != this)
		{
			// A later duplicate removes its whole game object and returns before base.Awake, so
			// the first instance stays registered.
			DestroyImmediate(gameObject, true);
			return;
		}
		mInstance = this;

		base.Awake();
	}

    //-----------//

	// UNITY MESSAGES //

	void Start()
	{
		Deactivate();
	}

	void Update()
	{
	}

	//----------------//

	// METHODS //

	void Activate()
	{
		mActivated = true;
		GetComponent<Camera>().enabled = true;
		GetComponent<FPSGraphC>().enabled = true;
	}

	void Deactivate()
	{
		mActivated = false;
		GetComponent<Camera>().enabled = false;
		GetComponent<FPSGraphC>().enabled = false;
	}

	public void Toggle()
	{
		if (mActivated)
			Deactivate();
		else
			Activate();
	}

	//-----------------//
}

/*
 * Configures Bot with the color set Col through BotColorManager once each time DoTest is set;
 * Update clears the flag first so the call does not repeat every frame.
 */
using UnityEngine;

public class TestSc : CalletorBehaviour {

	// PUBLIC FIELDS //

	public BotColorManager.ColorSet Col;
	public BotVisualsConfig Bot;

	// PUBLIC FIELDS [DEBUG] //

	public bool DoTest;

	//------------------//

	// Overrides //

	protected override void Awake()
	{
		base.Awake();
	}

	//-----------//
	
	// UPDATES //
	
	void Update()
	{
		if(DoTest)
		{
			DoTest = false;
			BotColorManager.Get().ConfigureBot(Bot, Col, false);
		}
	}
}

/*
 * Registers as a Menu through the base Awake; its other hooks are empty.
 */
using UnityEngine;

public class LoginMenu : Menu 
{


    protected override void Awake() 
    {
        base.Awake();
    }

    void OnEnable () 
    {

    }

    void OnDisable() 
    {	
    }

    public override void Initialise()
    {
    }
}

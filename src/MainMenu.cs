/*
 * Runs only the base Menu Awake; Start and Initialise do nothing.
 */
using UnityEngine;

public class MainMenu : Menu 
{
    protected override void Awake() 
    {
        base.Awake();
    }

    public void Start ()
    {
    }

    public override void Initialise()
    {
    }
}

/*
 * A splash screen menu with no behaviour of its own: Awake defers to Menu, and its other methods
 * are empty.
 */
using UnityEngine;
using UGameTools;

public class SplashScreenMenu : Menu
{
    protected override void Awake()
    {
        base.Awake();
    }

    // Use this for initialization
    public void Start()
    {
    }

    public void OnSubmit()
    {

    }

    public override void Initialise()
    {

    }
}

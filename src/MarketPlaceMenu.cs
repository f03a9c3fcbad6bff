/*
 * Runs only the base Menu Awake; its Start, enable, disable and Initialise hooks do nothing.
 */
using UnityEngine;

public class MarketPlaceMenu : Menu
{
    protected override void Awake()
    {
        base.Awake();
    }

    public void Start()
    {
    }


    public void OnEnable()
    {
    }

    public void OnDisable()
    {
    }

    public override void Initialise()
    {
    }
}

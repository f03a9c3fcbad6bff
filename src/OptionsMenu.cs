/*
 * An options menu with no behaviour of its own: Awake defers to Menu, and Start, OnSubmit and
 * Initialise are empty.
 */
using UnityEngine;
using UGameTools;

public class OptionsMenu : Menu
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

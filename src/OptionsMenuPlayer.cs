/*
 * A player options menu whose only behaviour is moving itself back to its parent's origin whenever
 * it is enabled; its other methods are empty.
 */
using UnityEngine;
using UGameTools;

public class OptionsMenuPlayer : Menu
{
    protected override void Awake()
    {
        base.Awake();
    }

    // Use this for initialization
    public void Start()
    {
    }

    public void OnEnable()
    {
        transform.localPosition = Vector3.zero;
    }

    public void OnDisable()
    {

    }

    public void OnSubmit()
    {

    }

    public override void Initialise()
    {

    }
}

/*
 * Holds only the ItemID that the carousel camera assigns from the item's list position.
 */
using UnityEngine;

public class CircularScrollPanelItem : CalletorBehaviour
{
    [IgnoreValidation]
    public int ItemID;

    protected override void Awake()
    {
        base.Awake();
    }

    void Start()
    {
    }

    void Update()
    {
    }
}

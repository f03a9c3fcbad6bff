using UnityEngine;

/// <summary>
/// Arrow holding a direction and a SelectArena field; its click handler does nothing.
/// </summary>
public class ArenaArrow : CalletorBehaviour
{
    public enum ArrowDirection
    {
        left,
        right,
    }

    public ArrowDirection arrowDirection;

    private SelectArena mSelectArena;

    // Use this for initialization
    protected override void Awake()
    {
        base.Awake();
    }

    void Start ()
    {
    }

    // Update is called once per frame
    void Update ()
    {
    }

    void OnClick()
    {
    }

}

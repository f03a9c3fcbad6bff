/*
 * Makes the attached UISprite blink by sweeping its alpha between 0.2 and 1 every frame, starting
 * from the alpha the sprite had on wake; CursorSt starts as NotSet.
 */
using UnityEngine;

public class Cursor : CalletorBehaviour
{
    public enum CursorState
    {
        NotSet,
        Ready,
        Moving,
        MovingWithKeyboard,
        Release,
        Writing,
        RepositionWithinLine
    }

    public CursorState CursorSt;

    private float mAlpha;
    private float mOffset = 1;

    protected override void Awake()
    {
        base.Awake();

        CursorSt = CursorState.NotSet;
        mAlpha = this.gameObject.GetComponent<UISprite>().alpha;
    }

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Clamping and then flipping mOffset reverses the sweep; at one unit per second, a pass
        // from 0.2 to 1 takes about 0.8 seconds.
        if (mAlpha < 0.2f) { mAlpha = 0.2f; mOffset *= -1; }
        if (mAlpha > 1.0f) { mAlpha = 1.0f; mOffset *= -1; }
        mAlpha += mOffset * Time.deltaTime;

        this.gameObject.GetComponent<UISprite>().alpha = mAlpha;
    }
    private void FixedUpdate()
    {

    }
    void OnDrawGizmos()
    {
    }
}

/*
 * Drives one board overlay tile: whether it is drawn, its tint from a fixed palette, and a
 * repeating fade of the material's "_TintColor" alpha. Awake records the starting alpha as the
 * peak, Update fades from that peak toward zero once per second while Pulse is set, and a per-tile
 * delay lets a row of tiles fade in sequence.
 */
using UnityEngine;

public class BoardGridTile : MonoBehaviour
{
    /// <summary>
    /// Seconds of delay per step of the offset passed to SetAlphaOffset; offset 3 gives 0.375 s.
    /// </summary>
    const float PULSE_TIME = 0.125f;
    /// <summary>
    /// Indexed by the integer value of TileColor, so its seven entries must stay in the same order
    /// as the enum's seven members.
    /// </summary>
    private static readonly Color[] sTileRGB = new Color[] {new Color(0.0f, 48.0f / 255.0f, 198.0f / 255.0f), // blue
                                                           new Color(0.0f, 1.0f, 20.0f / 255.0f),
                                                           new Color(1.0f, 0.0f, 0.0f), 
                                                           new Color(1.0f, 1.0f, 1.0f), 
                                                           new Color(223.0f / 255.0f, 41.0f / 255.0f, 10.0f / 255.0f), 
                                                           new Color(2.0f / 255.0f, 247.0f / 255.0f, 206.0f / 255.0f),
                                                           new Color(45.0f / 255.0f, 122.0f / 255.0f, 48.0f / 255.0f)};
	public bool Pulse = true;
    public enum TileColor
    {
        Blue = 0,
        Green = 1,
        Red = 2,
        White = 3,
        AttackColor = 4,
        MoveColor = 5,
        OrderColor = 6,
    }

    private float mPulseAlpha;
    private float mPulseAlphaMin;
    private float mPulseAlphaMax;
    private float mPulseAlphaOffset;
    private bool mVisible;

    public bool Visible
    {
        get { return mVisible; }
        set
        {
            mVisible = value;
            // Only drawing is switched; Update keeps running and can still change the tint of a
            // hidden tile.
            renderer.enabled = mVisible;
        }
    }

    void Awake()
    {
        Color lPulseRGB = renderer.material.GetColor("_TintColor");
        mPulseAlphaMax = lPulseRGB.a;
        mPulseAlpha = mPulseAlphaMax;
    }

    // Use this for initialization
    void Start()
    {
		
    }

    // Update is called once per frame
    void Update()
    {
		if(!Pulse)
		{
			return;	
		}
		
        // C# % keeps the sign, so before the delay has passed this is negative and clamps to 0,
        // giving full alpha; time 2.3 with offset 0.25 gives 0.05, then 0.95 of the peak.
        mPulseAlpha = (Time.timeSinceLevelLoad - mPulseAlphaOffset) % 1;
        if (mPulseAlpha > 1f)
            mPulseAlpha = 1f;
        if (mPulseAlpha < 0)
            mPulseAlpha = 0;
        mPulseAlpha = 1f - mPulseAlpha;
        mPulseAlpha *= mPulseAlphaMax;

        Color lPulseRGB = renderer.material.GetColor("_TintColor");
        Color lCol = new Color(lPulseRGB.r, lPulseRGB.g, lPulseRGB.b, lPulseRGB.a);
        lCol.a = mPulseAlpha;
        renderer.material.SetColor("_TintColor", lCol);
    }

    /// <summary>
    /// Keeps the current alpha so a running pulse is not reset.
    /// </summary>
    public void SetColour(TileColor newColEnum)
    {
        Color newCol = sTileRGB[(int)newColEnum];

        Color lPulseRGB = renderer.material.GetColor("_TintColor");

        Color lCol = new Color(newCol.r, newCol.g, newCol.b, lPulseRGB.a);

        renderer.material.SetColor("_TintColor", lCol);
    }

    /// <summary>
    /// Sets a fixed alpha; Pulse must be false or the next Update overwrites it.
    /// </summary>
    public void SetPathColour(TileColor newColEnum, float alpha)
    {
        Color newCol = sTileRGB[(int)newColEnum];
        Color lCol = new Color(newCol.r, newCol.g, newCol.b, alpha);
        renderer.material.SetColor("_TintColor", lCol);
    }

    public void SetAlphaOffset(int offset)
    {
        mPulseAlphaOffset = offset * PULSE_TIME;
    }
}

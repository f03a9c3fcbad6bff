/*
 * Holds the chosen coding style, seeded from the player's saved RecentCodingStyle, and a map from
 * each style to the sprite of its child CodeStyleButton, rebuilt whenever Initialise runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class CodingStyleSelection : CalletorBehaviour
{
    #region Fields...

    private Dictionary<CodingStyle, UISprite> mCodingStyleSprites;

    private CodingStyle mCurrentCodingStyle;

    #endregion

    #region...

    public CodingStyle CurrentCodingStyle
    {
        get { return mCurrentCodingStyle; }
        set { mCurrentCodingStyle = value; }
    }

    #endregion

    #region Calletor Lifetime...

    protected override void Awake()
    {
        base.Awake();
    }

    // Use this for initialization
    void Start()
    {
        // The dictionary is only created here, so Initialise must not run before Start.
        mCodingStyleSprites = new Dictionary<CodingStyle, UISprite>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    #endregion

    #region Public Methods

    public void Initialise()
    {
        // grab all the sprites
        CodeStyleButton[] buttons = gameObject.GetComponentsInChildren<CodeStyleButton>();

        mCodingStyleSprites.Clear();

        // Each button must carry a distinct CodingStyle, because Dictionary.Add throws on a
        // repeated key.
        foreach (var item in buttons)
        {
            // add them into the dictionary..
            mCodingStyleSprites.Add(item.CodingStyle, item.GetComponent<UISprite>());
        }

        // load the defaults..
        mCurrentCodingStyle = PlayerManager.Get.CurrentSaveData.RecentCodingStyle;
    }

    #endregion
}

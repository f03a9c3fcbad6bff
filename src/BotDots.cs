/*
 * Shows a row of page dots. Awake collects every child UISprite once, and SetDot switches all of
 * them to the unselected sprite and then marks one as selected.
 */
using UnityEngine;
using System.Collections.Generic;

public class BotDots : CalletorBehaviour {

    private List<UISprite> mDots = new List<UISprite>();

    private const string mUnSelectedDotName = "unselectedPage";
    private const string mSelectedDotName = "selectedPage";

    protected override void Awake()
    {
        base.Awake();

        UISprite[] sprites = this.GetComponentsInChildren<UISprite>();

        foreach (UISprite sprite in sprites)
        {
            mDots.Add(sprite);
        }

        sprites = null;
    }

    public void SetDot(int i)
    {
        foreach (UISprite sprite in mDots)
        {
            sprite.spriteName = mUnSelectedDotName;
        }

        // The index follows the order GetComponentsInChildren returned. All dots are already reset
        // before this indexed write.
        mDots[i].spriteName = mSelectedDotName;
    }
}

/*
 * Finds the fader sprite by scene name in Start, so SetFaderSprite only works after Start.
 * SetFaderSprite then swaps that sprite's name.
 */
using UnityEngine;

public class NewGameStartButton : CalletorBehaviour
{
    private const string mFaderUISpriteName = "FaderStartButtonBackground";
    private UISprite mFaderUISprite;

    void Start()
    {
        mFaderUISprite = GameObject.Find(mFaderUISpriteName).GetComponent<UISprite>();
    }

    void Update()
    {
    }

    public void SetFaderSprite(string spriteName)
    {
        mFaderUISprite.spriteName = spriteName;
    }
}

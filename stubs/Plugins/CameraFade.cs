// Stand-in for the CameraFade screen-overlay component: holds the overlay colour and moves it to the target over the fade time; nothing is drawn.
using UnityEngine;

public class CameraFade : MonoBehaviour
{
    private Color mCurrentColor = new Color(0f, 0f, 0f, 0f);
    private Color mStartColor;
    private Color mTargetColor;
    private float mFadeDuration;
    private float mFadeTime;

    public void SetScreenOverlayColor(Color color)
    {
        mCurrentColor = color;
        mTargetColor = color;
        mFadeDuration = 0f;
    }

    public void StartFade(Color newScreenOverlayColor, float duration)
    {
        if (duration <= 0f)
        {
            SetScreenOverlayColor(newScreenOverlayColor);
            return;
        }
        mStartColor = mCurrentColor;
        mTargetColor = newScreenOverlayColor;
        mFadeDuration = duration;
        mFadeTime = 0f;
    }

    void Update()
    {
        if (mFadeDuration <= 0f)
            return;
        mFadeTime += Time.deltaTime;
        if (mFadeTime >= mFadeDuration)
        {
            mCurrentColor = mTargetColor;
            mFadeDuration = 0f;
            return;
        }
        mCurrentColor = Color.Lerp(mStartColor, mTargetColor, mFadeTime / mFadeDuration);
    }
}

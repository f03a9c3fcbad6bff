/*
 * Extends the draggable panel so the match list can be pulled down past its top for
 * pull-to-refresh, while limiting how far it travels and easing it back on release. LateUpdate
 * clamps or snaps the position and zeroes momentum whenever it steps in. Drag stops passing moves
 * to the base panel while the touch is beyond a limit, until the finger reverses. Rows are treated
 * as 156 units tall, matching HakitsuBrowser's layout.
 */
using UnityEngine;

public class MatchesDragPanel : UIDraggablePanel
{
    public float pullDownMax;
    public AudioClip onRefresh;

    float lastDeltaYDown;
    float lastDeltaYUp;

    bool mStopDown;
    bool mStopUp;
    bool mResetPos;
    bool mPullDown;

    AudioSource mAudioSource;

    protected override void Awake()
    {
        base.Awake();
        mAudioSource = GetComponent<AudioSource>();
    }

    protected override void LateUpdate()
    {
        if (!Input.GetMouseButton(0))
        {
            mPullDown = false;
        }

        if (!mResetPos)
        {
            if (transform.localPosition.y < 0 && !Input.GetMouseButton(0))
            {
                // The sound plays only if the release happened past the refresh threshold.
                if (transform.localPosition.y < -pullDownMax)
                {
                    mAudioSource.PlayOneShot(onRefresh);
                }
                mResetPos = true;
            }
        }

        if (mResetPos)
        {
            // Halves the remaining distance each frame until it is 10 or less, then closes it:
            // from y = -80 the panel steps through -40, -20 and -10 to 0.
            float scrollBack = -transform.localPosition.y;

            if (scrollBack > 10f)
            {
                scrollBack = scrollBack / 2;
            }
            MoveRelative(new Vector3(0f, scrollBack, 0));
            // Zeroing momentum keeps the base panel's inertia from fighting the snap back.
            mMomentum = Vector3.zero;

            if (Mathf.Abs(transform.localPosition.y) < 1f)
            {
                mResetPos = false;
            }
        }
        else
        {
            // The upper limit counts the container's children, including the refresh label: 10
            // children give (10 - 8) * 156 = 312, and 8 or fewer give 0.
            float maxY = Mathf.Max(0, (transform.GetChild(0).childCount - 8) * 156);

            if (transform.localPosition.y < -pullDownMax)
            {
                // Moves the panel to y = -100 from wherever it sits below -pullDownMax.
                float scrollBack = -(transform.localPosition.y + 100);
                MoveRelative(new Vector3(0f, scrollBack, 0));
                mMomentum = Vector3.zero;
            }
            else if (transform.localPosition.y > maxY)
            {
                float scrollBack = (transform.localPosition.y - maxY);
                MoveRelative(new Vector3(0f, -scrollBack, 0));
                mMomentum = Vector3.zero;
            }
            base.LateUpdate();
        }
    }

    public override void Drag()
    {
        if (!mPullDown && (UICamera.currentTouch.totalDelta.y < 0))
        {
            if (transform.localPosition.y < -pullDownMax)
            {
                mPullDown = true;
            }
        }

        if (!mStopUp && (UICamera.currentTouch.totalDelta.y > 0))
        {
            // Upward drags stop following once the panel is above (children - 5) * 156. The
            // recorded delta lets the latch release when the finger moves back down.
            if (transform.localPosition.y > (transform.GetChild(0).childCount - 5) * 156)
            {
                lastDeltaYUp = UICamera.currentTouch.totalDelta.y;
                mStopUp = true;
            }
        }
        if (mStopUp && (UICamera.currentTouch.totalDelta.y < lastDeltaYUp))
        {
            mStopUp = false;
        }



        if (!mStopDown && (UICamera.currentTouch.totalDelta.y < 0))
        {
            // The same latch applies to downward pulls past -pullDownMax, releasing when the total
            // delta rises again.
            if (transform.localPosition.y < -pullDownMax)
            {
                lastDeltaYDown = UICamera.currentTouch.totalDelta.y;
                mStopDown = true;
            }
        }
        if (mStopDown && (UICamera.currentTouch.totalDelta.y > lastDeltaYDown))
        {
            mStopDown = false;
        }

        if (!mStopDown && !mStopUp)
        {
            base.Drag();
        }
    }
}

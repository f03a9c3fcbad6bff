/*
 * A single popup driven through static methods. Awake records the instance, Start caches the child
 * parts and hides the object, and the Show methods size, place, label and activate it. A blocking
 * popup keeps its BoxCollider on, so clicks land on the box. With dismissOnClick, a click hides it
 * and raises ClosedPopup. The static calls need Awake to have run, and Start must have run before
 * showing, because ShowOkBtn and SetSize use the cached children.
 */
using UnityEngine;
using System;

public class MessageBox : MonoBehaviour
{
    UILabel mLabel;
    public enum Anchor
    {
        Center,
        Left,
        Right
    };

    public delegate void ClosePopupHandler(object sender, EventArgs e);
    /// <summary>
    /// Static, so handlers stay attached whatever instance raises it. It fires only on click
    /// dismissal, not on Hide.
    /// </summary>
    public static event ClosePopupHandler ClosedPopup;

    void OnClosedPopup()
    {
        if(ClosedPopup != null)
        {
            ClosedPopup(this, new EventArgs());
        }
    }

    /// <summary>
    /// Set by Awake, so the last instance to wake serves every static call.
    /// </summary>
    static MessageBox mInstance;

    bool mDismissOnClick;
    GameObject mOkBtn;
    GameObject mBackground;
    GameObject mBackgroundOk;

    void Awake()
    {
        mInstance = this;
    }

    // Use this for initialization
    void Start ()
    {
        mLabel = transform.FindChild("Label").GetComponent<UILabel>();
        mBackground = gameObject.transform.FindChild("background").gameObject;
        mBackgroundOk = gameObject.transform.FindChild("backgroundOK").gameObject;
        mOkBtn = gameObject.transform.FindChild("Sprite (OK)").gameObject;

        mOkBtn.SetActive(false);
        // The popup stays inactive until a Show call activates it.
        gameObject.SetActive(false);
    }

    static public void Show(string label, bool dismissOnClick = false, bool showOk = false, Vector3 position = new Vector3(), Anchor anchor = Anchor.Center, int width = 600, int height = 180)
    {

        mInstance.ShowPopup(label, dismissOnClick, showOk, position, width, height, anchor);


    }
    static public void ShowNotBlocking(string label, Vector3 position = new Vector3(), Anchor anchor = Anchor.Center, int width = 600, int height = 180)
    {
        mInstance.ShowPopupNotBlocking(label, position, width, height, anchor);
    }

    static public void Hide()
    {
        mInstance.HidePopup();
    }

    static public bool IsVisible()
    {
        return mInstance.gameObject.activeSelf;
    }

    void SetLabel(string label)
    {
        mLabel.text = label;
    }

    void ShowPopup(string label, bool dismissOnClick, bool showOK, Vector3 position, int width, int height, Anchor anchor = Anchor.Center)
    {
        ShowOkBtn(showOK);
        SetSize(width, height);

        // The multiplier scales the design width to the current aspect. With a 1000 by 750 design
        // on a 16:9 screen it is about 1.333. Left with width 600 then moves x left by 666.7 minus
        // 300, which is 366.7. Right sets x to 666.7 minus x minus 300. width / 2 is integer
        // division.
        float ratio = (float)Screen.width / (float)Screen.height;

        float originalRatio = HakitsuManager.OriginalResolution.x / HakitsuManager.OriginalResolution.y;

        float multiplier = ratio / originalRatio;

        if (anchor == Anchor.Left)
            position.x -= multiplier * HakitsuManager.OriginalResolution.x / 2 - width / 2;
        else if (anchor == Anchor.Right)
            position.x = multiplier * HakitsuManager.OriginalResolution.x / 2 - position.x - width / 2;

        transform.localPosition = position;
        // The collider stays on so the box receives OnClick.
        gameObject.GetComponent<BoxCollider>().enabled = true;
        mDismissOnClick = dismissOnClick;
        gameObject.SetActive(true);

        SetLabel(label);
    }

    void ShowPopupNotBlocking(string label, Vector3 position, int width, int height, Anchor anchor = Anchor.Center)
    {
        ShowOkBtn(false);
        SetSize(width, height);

        float ratio = (float)Screen.width / (float)Screen.height;

        float originalRatio = HakitsuManager.OriginalResolution.x / HakitsuManager.OriginalResolution.y;

        float multiplier = ratio / originalRatio;

        if (anchor == Anchor.Left)
            position.x -= multiplier * HakitsuManager.OriginalResolution.x / 2 - width / 2;
        else if (anchor == Anchor.Right)
            position.x = multiplier * HakitsuManager.OriginalResolution.x / 2 - position.x - width / 2;

        SetPosition(position);

        mDismissOnClick = false;
        gameObject.SetActive(true);
        // Disabled so clicks pass through a non-blocking popup.
        gameObject.GetComponent<BoxCollider>().enabled = false;

        SetLabel(label);
    }

    void ShowOkBtn(bool show)
    {
        mOkBtn.SetActive(show);
        // The two backgrounds alternate; the OK variant is 60 units taller to fit the button.
        mBackground.SetActive(!show);
        mBackgroundOk.SetActive(show);
    }

    void SetSize(int width, int height)
    {
        mBackground.transform.localScale = new Vector3(width, height, 1);
        mBackgroundOk.transform.localScale = new Vector3(width, height + 60, 1);
        mLabel.lineWidth = width - 100;
        // Integer division: a height of 180 with a label y scale of 20 allows 9 lines.
        mLabel.maxLineCount = height / (int)mLabel.transform.localScale.y;
    }

    void SetPosition(Vector3 position)
    {

        transform.localPosition = new Vector3(position.x, position.y, position.z);

    }

    void HidePopup()
    {
        // The sound plays only when an audio manager exists; the popup hides either way.
        if (DojoAudioManager.Get != null)
            NGUITools.PlaySound(DojoAudioManager.Get.Generic);

        gameObject.SetActive(false);
    }

    void OnClick()
    {
        // Clicks on a popup shown without dismissOnClick do nothing.
        if (mDismissOnClick)
        {
            HidePopup();
            OnClosedPopup();
        }
    }
}

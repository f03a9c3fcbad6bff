/*
 * Greys out or hides the UIWidget on the same object, and restores the colour captured in Awake.
 * SetDisableSprite(false) disables and SetDisableSprite(true) enables, which is why Awake passes
 * !DisableOnStart. With IsAutomated set, the widget follows the DisableStatus of the chop shop's
 * WidgetDisable event.
 */
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
public class UIWidgetDisable : CalletorBehaviour
{
    /// <summary>
    /// Disables sprite on start
    /// </summary>
    public bool DisableOnStart;

    /// <summary>
    /// Check to call respective method to disable and enable UiSprite
    /// </summary>
    public bool IsAutomated;

    /// <summary>
    /// Check to set the alpha of UiSprite
    /// </summary>
    public bool IsOnlyAlpha;

    public bool Inverted;

    /// <summary>
    /// Color applied to the widget when disabled
    /// </summary>
    public Color32 DisabledColor = Color.gray;

    UIWidget widget;

    /// <summary>
    /// Read in Awake before any disabling, and restored by EnableSprite.
    /// </summary>
    Color mOriginalColor = Color.white;

    protected override void Awake()
    {
        base.Awake();

        if (this.widget == null)
        {
            this.widget = this.GetComponent<UIWidget>();
        }

        if (widget != null)
        {
            this.mOriginalColor = widget.color;
        }

        this.SetDisableSprite(!DisableOnStart);
    }

    void Start()
    {
        if (IsAutomated)
        {
            GUIChopShopEventManager.Get.WidgetDisable += HandleWidgetDisable;
        }
    }

    /// <summary>
    /// Unsubscribes even when Start never subscribed; removing a handler that was never added does
    /// nothing for C# events.
    /// </summary>
    void OnDestroy()
    {
        GUIChopShopEventManager.Get.WidgetDisable -= HandleWidgetDisable;
    }
    
    public void SetDisableSprite(bool status)
    {
        if (!status)
        {
             DisableSprite();
        }
        else
        {
            EnableSprite();
        }
    }

    void HandleWidgetDisable(object sender, WidgetDisableEventArgs e)
    {
        this.SetDisableSprite(e.DisableStatus);
    }

    void DisableSprite()
    {
        if (this.widget == null)
        {
            this.widget = this.GetComponent<UIWidget>();
        }

        // Sets only alpha to 0 and keeps RGB; the else branch replaces the whole colour with
        // DisabledColor.
        if (IsOnlyAlpha)
        {
            Color temp = this.widget.color;

            temp.a = 0;

            this.widget.color = temp;
        }
        else if( widget != null)
        {
            this.widget.color = DisabledColor;
        }
    }

    void EnableSprite()
    {
        // Both branches restore the full original colour, which undoes either an alpha change or a
        // tint.
        if (widget != null)
        {
            if (IsOnlyAlpha)
            {

                this.widget.color = this.mOriginalColor;
            }
            else
            {
                this.widget.color = this.mOriginalColor;
            }
        }
    }
}

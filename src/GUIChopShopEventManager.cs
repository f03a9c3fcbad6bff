using System;

/// <summary>
/// The chop shop's event hub: the shop's widgets raise their changes here and every listener
/// subscribes here, so they need no references to each other. It lives in the chop-shop scene only,
/// so Get is null elsewhere.
/// </summary>
public class GUIChopShopEventManager : CalletorBehaviour
{
    public event EventHandler<ChangeCodeWalkerEventArgs> ChangeCodeWalkerSlot;
    public event EventHandler<ChangeRigEventArgs> ChangeCodeWalkerRig;
    public event EventHandler<ChangeLoadOutTabEventArgs> ChangeLoadOutTabType;
    public event EventHandler<PreviewItemToCodeWalkerEventArgs> SelectItem;
    public event EventHandler<EquipeItemToCodeWalkerEventArgs> EquipeItem;
    public event EventHandler<ReloadGridEventArgs> ReloadGrid;
    public event EventHandler<WidgetDisableEventArgs> WidgetDisable;
    public event EventHandler<PurchaseRequesdSuccessEventArgs> PurchaseSuccessed;
    public event EventHandler ChopShopDataLoadingComplete;
    public event EventHandler LiftAnimationIsStarted;
    public event EventHandler LiftAnimationIsFinished;
    /// <summary>
    /// Raised once an equip is stored, so the grid is rebuilt with the new state.
    /// </summary>
    public event EventHandler RefreshGrid;

    private static GUIChopShopEventManager mInstance;

    public static GUIChopShopEventManager Get
    {
        get { return mInstance; }
    }

    /// <summary>
    /// Listeners subscribe in their own Awake, so this object must wake before them.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        mInstance = this;
    }

    public void OnChangeCodeWalkerSlot(object sender, ChangeCodeWalkerEventArgs e)
    {
        if (ChangeCodeWalkerSlot != null)
        {
            ChangeCodeWalkerSlot(sender, e);
        }
    }

    public void OnChangeCodeWalkerRig(object sender, ChangeRigEventArgs e)
    {
        if (ChangeCodeWalkerRig != null)
        {
            ChangeCodeWalkerRig(sender, e);
        }
    }

    public void OnChangeLoadOutTabType(object sender, ChangeLoadOutTabEventArgs e)
    {
        if (ChangeLoadOutTabType != null)
        {
            ChangeLoadOutTabType(sender, e);
        }
    }

    public void OnItemSelect(object sender, PreviewItemToCodeWalkerEventArgs e)
    {
        if (SelectItem != null)
        {
            SelectItem(sender, e);
        }
    }

    public void OnItemEquip(object sender, EquipeItemToCodeWalkerEventArgs e)
    {
        if (EquipeItem != null)
        {
            EquipeItem(sender, e);
        }
    }

    public void OnReloadGrid(object sender, ReloadGridEventArgs e)
    {
        if (ReloadGrid != null)
        {
            ReloadGrid(sender, e);
        }
    }

    public void OnPurchaseRequesdSuccess(object sender, PurchaseRequesdSuccessEventArgs e)
    {
        if (PurchaseSuccessed != null)
        {
            PurchaseSuccessed(sender, e);
        }
    }

    public void OnDataLoadCompleate(object sender, EventArgs e)
    {
        if (ChopShopDataLoadingComplete != null)
        {
            ChopShopDataLoadingComplete(sender, e);
        }
    }

    public void OnWidgetDisable(WidgetDisableEventArgs e)
    {
        if (WidgetDisable != null)
        {
            WidgetDisable(this, e);
        }
    }

    public void OnEquipeItemDone(EventArgs e)
    {
        if (RefreshGrid != null)
        {
            RefreshGrid(this, e);
        }
    }

    public void OnLiftAnimationIsStarted(EventArgs e)
    {
        if (LiftAnimationIsStarted != null)
        {
            LiftAnimationIsStarted(this, e);
        }
    }

    public void OnLiftAnimationIsFinished(EventArgs e)
    {
        if (LiftAnimationIsFinished != null)
        {
            LiftAnimationIsFinished(this, e);
        }
    }
}

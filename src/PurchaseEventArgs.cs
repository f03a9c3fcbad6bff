using System;

/// <summary>
/// The product of a purchase that succeeded, or of one found by a restore.
/// </summary>
public class PurchaseEventArgs : EventArgs
{
    private IapType mIapType;

    public PurchaseEventArgs(IapType iapType)
    {
        mIapType = iapType;
    }

    public IapType IapType
    {
        get { return mIapType; }
    }
}

/// <summary>
/// Carries one product's price as ready-formatted display text, as returned by
/// IXPlatformIap.GetProductDetails.
/// </summary>
public struct ProductDetails
{
    public string FormattedPrice;
}

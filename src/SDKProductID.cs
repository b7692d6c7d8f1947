/// <summary>
/// Store product identifiers that purchase and restore results are matched against.
/// </summary>
public static class SDKProductID
{
    public const string PRODUCT_ID_REMOVEADS = RALTADEX.Darts.Common.GameConstDefine.removeAdItemString;
    /// <summary>
    /// A dart's product id is this prefix followed by the dart id, e.g. "darts.king.master.dart.7".
    /// </summary>
    public const string PRODUCT_ID_DART_PREFIX = "darts.king.master.dart.";
}

namespace RALTADEX.Darts.Common.AD
{
    /// <summary>
    /// Where an interstitial advert is shown. Each value is the number of an SDKManager.EPageParam
    /// page, as SDKManager.ShowInterstitial(int) takes it.
    /// </summary>
    public static class EAdPlacementTag
    {
        public const int AfterGameOver = (int)SDKManager.EPageParam.success;
    }
}

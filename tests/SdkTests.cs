// Job 18: SDKManager's calls reach the Android activity; removed ads stop banners and interstitials, not videos.
using Xunit;

namespace Darts.Tests
{
    public class SdkTests
    {
        [Fact]
        public void CallsReachTheActivity()
        {
            Game.Boot();
            SDKManager.ShowBanner();
            SDKManager.ShowInterstitial(6);
            // The activity reports no video ready here, so IsVedioAble returns false.
            Assert.False(SDKManager.IsVedioAble());
            SDKManager.Comment();
            // Each SDKManager call prints the activity method it called, along with its argument.
            Assert.True(Game.Printed("activity: showBanner()"));
            Assert.True(Game.Printed("activity: ShowInterstitial(6)"));
            Assert.True(Game.Printed("activity: canPlayVideo()"));
            Assert.True(Game.Printed("activity: commentApp()"));
        }

        [Fact]
        public void RemovedAdsStopBannersAndInterstitialsButNotVideos()
        {
            Game.Boot();
            // Removing ads hides a banner that is already showing.
            SDKManager.OnRemoveAD();
            Assert.True(Game.Printed("activity: hideBanner()"));
            // Clearing the log leaves only what the later calls print.
            Game.Log.Clear();
            SDKManager.ShowBanner();
            SDKManager.ShowInterstitial(6);
            // Every activity call prints with this prefix, so nothing printed means neither call
            // reached the activity.
            Assert.False(Game.Printed("activity:"));
            SDKManager.IsVedioAble();
            Assert.True(Game.Printed("activity: canPlayVideo()"));

            // The restart keeps the removed-ads state, and the boot still prints
            // HomeShowInterstitial with 0.
            Game.Boot(keepPrefs: true);
            Assert.True(SDKManager.AdRemoved());
            Assert.True(Game.Printed("activity: HomeShowInterstitial(0)"));
        }
    }
}

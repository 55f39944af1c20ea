// Stand-in for the ad network's SDK: rewarded and full-screen ads answer at once that the ad was watched; the banner is only shown or hidden.
using System;

public static class AdService
{
	public static bool BannerShown;

	public static void ShowRewarded(Action<bool> onClosed)
	{
		onClosed(true);
	}

	public static void ShowInterstitial(Action<bool> onClosed)
	{
		onClosed(true);
	}

	public static void ShowBanner()
	{
		BannerShown = true;
	}

	public static void HideBanner()
	{
		BannerShown = false;
	}
}

// Stand-in for the ad service: no ad network is present here, so no ad is shown.
using System;

public class AdsManager
{
	public static AdsManager Instance { get; } = new AdsManager ();

	public void ShowAds ()
	{
		Console.WriteLine ("Ads: no ad network is present, no ad shown");
	}
}

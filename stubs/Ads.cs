// Stand-ins for the ad plug-ins (AdMob and its manager), which cannot be had here: no ad is
// shown; each call prints what a real ad would do.
using UnityEngine;

public class AdmobAd
{
	public enum AdLayout { Top, Bottom, TopLeft, TopRight }
}

public class ManagerGoogle
{
	public static readonly ManagerGoogle Instance = new ManagerGoogle();

	public void RepositionBanner(AdmobAd.AdLayout layout)
	{
		Debug.Log("ad: small banner placed at " + layout);
	}

	public void ShowFullscreenBanner()
	{
		Debug.Log("ad: fullscreen banner shown");
	}
}

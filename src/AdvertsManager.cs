using UnityEngine;

/// <summary>
/// The game's interstitials and rewarded videos. There is no ads SDK here: its network side is a plain
/// stand-in inside this class. After initialize() an ad is cached at once when asked for; showing one
/// logs a line ("Ads: video shown" / "Ads: interstitial shown") and a video reports that it was watched
/// through the completed callback.
/// </summary>
public class AdvertsManager : MonoBehaviour
{
	protected bool initialized;
	protected bool videoReady;
	protected bool interstitialReady;
	protected OnMoneyPurchased videoCompleted;
	protected OnMoneyPurchased videoFailed;

	public void initialize()
	{
		Debug.Log("Ads: initialize");
		this.initialized = true;
		this.cacheVideo();
		this.cacheInterstitial();
	}

	public void setRewardedVideoCompleted(OnMoneyPurchased completed, OnMoneyPurchased failed)
	{
		this.videoCompleted = completed;
		this.videoFailed = failed;
	}

	public bool hasVideo()
	{
		return this.videoReady;
	}

	public void cacheVideo()
	{
		if (this.initialized)
			this.videoReady = true;
	}

	public void showVideo()
	{
		if (!this.videoReady)
		{
			Debug.Log("Ads: no video to show");
			if (this.videoFailed != null)
				this.videoFailed(0);
			return;
		}
		this.videoReady = false;
		Debug.Log("Ads: video shown");
		if (this.videoCompleted != null)
			this.videoCompleted(0);
	}

	public bool hasInterstitial()
	{
		return this.interstitialReady;
	}

	public void cacheInterstitial()
	{
		if (this.initialized)
			this.interstitialReady = true;
	}

	public void showInterstitialIfNeeded()
	{
		if (!this.interstitialReady)
			return;
		this.interstitialReady = false;
		Debug.Log("Ads: interstitial shown");
	}
}

using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Interstitials and rewarded videos. A rewarded video watched to the end raises the event that
/// reasonForAd names: free coins or extra time.
/// </summary>
public class AdsManager : Persistent<AdsManager> {

	public enum VideoAdsReason {freeCoins, saveMe};
	public VideoAdsReason reasonForAd;

	public delegate void OnVideoCompleteListener();
	public static event OnVideoCompleteListener onVideoCompleteListener;
	public static event OnVideoCompleteListener onGiveFreeCoinsListener;

	private string interstitialPlacement = "video";
	private string rewardedPlacement = "rewardedVideo";

	private void Awake () {
		Instance = this;
		// GameManger.Start shows one straight away.
		RequestInterstitial ();
	}

	public void RequestInterstitial () {
		Advertisement.Load (interstitialPlacement);
	}

	public void ShowInterstitial () {
		if (Advertisement.IsReady (interstitialPlacement)) {
			Advertisement.Show (interstitialPlacement);
		}
	}

	public void ShowRewardedAd () {
		ShowOptions options = new ShowOptions ();
		options.resultCallback = RewardedAdResult;
		Advertisement.Show (rewardedPlacement, options);
	}

	private void RewardedAdResult (ShowResult result) {
		if (result != ShowResult.Finished) {
			return;
		}
		if (reasonForAd == VideoAdsReason.freeCoins) {
			if (onGiveFreeCoinsListener != null) {
				onGiveFreeCoinsListener ();
			}
		} else if (onVideoCompleteListener != null) {
			onVideoCompleteListener ();
		}
	}
}

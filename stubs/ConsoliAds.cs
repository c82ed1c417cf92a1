// Stand-in for the ConsoliAds ad network SDK: no ad is served. A shown rewarded video completes on
// the next frame's Update (even at timeScale 0), never inside ShowRewardedVideo.
using System;
using UnityEngine;

public class ConsoliAds : MonoBehaviour
{
	public static ConsoliAds Instance;
	public static event Action onRewardedVideoAdCompletedEvent;
	bool videoShown;

	void Awake()
	{
		Instance = this;
		DontDestroyOnLoad(this);
	}

	public void initialize(bool userConsent) { Debug.Log("ConsoliAds initialized, user consent " + userConsent); }
	public void LoadRewarded(int sceneIndex) { }
	public void HideBanner() { }
	public string MoreFunURL() { return "https://consoliads.example/more-fun"; }

	public void ShowRewardedVideo(int sceneIndex)
	{
		Debug.Log("ConsoliAds rewarded video shown");
		videoShown = true;
	}

	void Update()
	{
		if (videoShown && onRewardedVideoAdCompletedEvent != null)
			onRewardedVideoAdCompletedEvent();
		videoShown = false;
	}
}

using UnityEngine;

/// <summary>
/// First scene, kept across scenes: the ad plugin's state that the other scripts read.
/// </summary>
public class PluginsInitialization : MonoBehaviour {

	public static bool isPluginInitialized;
	public static bool isRewarded;
	public static bool isConsent;

	// Purchaser stores the remove-ads purchase under this key.
	public static bool isRemoveAds
	{
		get { return PlayerPrefs.GetInt ("RemoveAds") == 1; }
	}

	void Start () 
	{
		DontDestroyOnLoad (gameObject);
		isPluginInitialized = true;
	}
}

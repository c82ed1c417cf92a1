/*
 * Runs the weapon shop screen. Children of weaponContainer are shown one at a time as the player
 * cycles with Left and Right, and each weapon's lock state is read from the PlayerPrefs key
 * "Weapon" plus its index. Locked weapons are bought with stored cash, except indices 2, 5 and 12,
 * which unlock after a number of rewarded videos. rewardType is set by unlockWeapons or WatchVideo
 * and tells GiveReward whether a completed video adds cash or advances one weapon's video counter.
 * Next stores the chosen index in weaponNo and loads the following scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponSelection : MonoBehaviour {
	
	public GameObject weaponContainer;
	public GameObject[] weapons;

	public int[] weaponPrice;
	public float[] powerRange;
	public int weaponIndex;

	public static int weaponNo;

	public GameObject buy,locked,btnShowRewardedVideo,rewardedVideoImage,next;

	public GameObject btnUnlockAll;

	public int cash;

	[Header("UI Elements")]
	public Text txt_weaponPrice;
	public Text txt_cash;
	public Text txt_power;
	public Text remaingingRewardedVideos;
	public Image power;

	[Header("Reward Type")]
	public WeaponRewardType rewardType = WeaponRewardType.EarnCash;

	private bool hasUnlockAll;
	/// <summary>
	/// Rebuilds weapons from the container and reloads cash and the saved index;
	/// successfulyPurchased calls this again to refresh the screen.
	/// </summary>
	void Start () 
	{
		weapons = new GameObject[weaponContainer.transform.childCount];
		for (int i = 0; i < weapons.Length; i++) 
		{
			weapons [i] = weaponContainer.transform.GetChild (i).gameObject;
		}
		setTotalCash(cash = PlayerPrefs.GetInt ("Cash"));

		// An unset key reads as 0. The value indexes weaponPrice and weapons, so it must lie
		// within both arrays.
		weaponIndex = PlayerPrefs.GetInt ("Weapon");
		setWeaponPrice (weaponPrice [weaponIndex]);
		activatingWeapons (weaponIndex);
		unlockWeapons (weaponIndex);
	}

	void Update () 
	{
		setWeaponPower (weaponIndex);
		// Checks the flag every frame, so a change made while the screen is open refreshes the
		// lock UI, once.
		if (!hasUnlockAll && PlayerPrefs.GetInt ("UnlockAll") == 1) 
		{
			unlockWeapons (weaponIndex);
			hasUnlockAll = true;
		}
	}

	void OnEnable()
	{
		if (PluginsInitialization.isPluginInitialized) 
		{
			ConsoliAds.Instance.LoadRewarded (3);
		}



		ConsoliAds.onRewardedVideoAdCompletedEvent += GiveReward;

		if (PlayerPrefs.GetInt ("UnlockAll") != 0) 
		{
			btnUnlockAll.SetActive (false);
		}
	}

	void OnDisable()
	{
		ConsoliAds.onRewardedVideoAdCompletedEvent -= GiveReward;
	}

	public void GiveReward()
	{
		// The flag is cleared when a video is shown and set at the end of this method, so only the
		// first completion event per video counts.
		if (!PluginsInitialization.isRewarded) 
		{
			if (rewardType == WeaponRewardType.EarnCash) 
			{
				PlayerPrefs.SetInt ("Cash", PlayerPrefs.GetInt ("Cash") + 100);
				setTotalCash (cash = PlayerPrefs.GetInt ("Cash"));
			} 
			else if (rewardType == WeaponRewardType.Baton) 
			{
				PlayerPrefs.SetInt ("BatonRV", (PlayerPrefs.GetInt ("BatonRV") + 1));

				// With BatonRV at 4, the fifth video raises it to 5, which meets the threshold and
				// saves "Weapon2" as unlocked; at 2, the text asks for 3 more videos.
				if (PlayerPrefs.GetInt ("BatonRV") >= 5) 
				{
					PlayerPrefs.SetString ("Weapon2", "Unlock");
					unlockWeapons (weaponIndex);
				} 
				else 
				{
					remaingingRewardedVideos.text = "Watch " + (5 - PlayerPrefs.GetInt ("BatonRV")).ToString () + " Video Ads to Unlock this weapon";
				}
			}
			else if (rewardType == WeaponRewardType.FryingPan) 
			{
				PlayerPrefs.SetInt ("PanRV", (PlayerPrefs.GetInt ("PanRV") + 1));

				if (PlayerPrefs.GetInt ("PanRV") >= 15) 
				{
					PlayerPrefs.SetString ("Weapon5", "Unlock");
					unlockWeapons (weaponIndex);
				}
				else 
				{
					remaingingRewardedVideos.text = "Watch " + (15 - PlayerPrefs.GetInt ("PanRV")).ToString () + " Video Ads to Unlock this weapon";
				}
			}
			else if (rewardType == WeaponRewardType.LightSaber) 
			{
				PlayerPrefs.SetInt ("LightSaberRV", (PlayerPrefs.GetInt ("LightSaberRV") + 1));

				if (PlayerPrefs.GetInt ("LightSaberRV") >= 30) 
				{
					PlayerPrefs.SetString ("Weapon12", "Unlock");
					unlockWeapons (weaponIndex);
				} 
				else 
				{
					remaingingRewardedVideos.text = "Watch " + (30 - PlayerPrefs.GetInt ("LightSaberRV")).ToString () + " Video Ads to Unlock this weapon";
				}
			}
			PluginsInitialization.isRewarded = true;
		}
	}

	public void btnEvents(string name)
	{
		SoundManager1.instance.ButtonClickSound ();

		if (name == "Right") 
		{
			weaponIndex++;
			// Right wraps from the last index to 0, and Left wraps from 0 to the last index.
			if (weaponIndex > weapons.Length - 1) 
			{
				weaponIndex = 0;
			}
			unlockWeapons (weaponIndex);
			setWeaponPrice (weaponPrice [weaponIndex]);
			activatingWeapons (weaponIndex);

			// Resetting the fill makes setWeaponPower animate the bar up from empty for the newly
			// shown weapon.
			power.fillAmount = 0;
		}
		else if (name == "Left") 
		{

			weaponIndex--;
			if (weaponIndex < 0) 
			{
				weaponIndex = weapons.Length-1;
			}

			unlockWeapons (weaponIndex);
			setWeaponPrice (weaponPrice [weaponIndex]);
			activatingWeapons (weaponIndex);

			power.fillAmount = 0;
		}


	}

	void activatingWeapons(int val)
	{
		for (int i = 0; i < weapons.Length; i++) 
		{
			// Compares against the weaponIndex field rather than val; every shown call passes
			// weaponIndex, so the two match.
			if (weaponIndex == i) 
			{
				weapons [i].SetActive (true);
			} 
			else 
			{
				weapons [i].SetActive (false);
			}
		}
	}

	void setTotalCash(int val)
	{
		txt_cash.text = "$" + val.ToString();
	}

	void setWeaponPrice(int val)
	{
		txt_weaponPrice.text = "$" + val.ToString();
	}

	void unlockWeapons(int val)
	{
		// There are three UI states: unlocked shows next and the price; indices 2, 5 and 12 show
		// the video button with the videos left and set rewardType; any other locked weapon shows
		// the lock and the buy button.
		if (PlayerPrefs.GetString ("Weapon" + val) == "Unlock") 
		{
			locked.SetActive (false);
			rewardedVideoImage.SetActive (false);
			buy.SetActive (false);
			next.SetActive (true);

			btnShowRewardedVideo.SetActive (false);
			txt_weaponPrice.transform.parent.gameObject.SetActive (true);
		} 
		else if (val == 2 || val == 5 || val == 12) 
		{
			locked.SetActive (false);
			rewardedVideoImage.SetActive (true);
			next.SetActive(false);
			buy.SetActive(false);

			btnShowRewardedVideo.SetActive (true);
			txt_weaponPrice.transform.parent.gameObject.SetActive (false);

			if (val == 2) 
			{
				rewardType = WeaponRewardType.Baton;
				remaingingRewardedVideos.text = "Watch " + (5 - PlayerPrefs.GetInt ("BatonRV")).ToString () + " Video Ads to Unlock this weapon";
			} 
			else if (val == 5) 
			{
				rewardType = WeaponRewardType.FryingPan;
				remaingingRewardedVideos.text = "Watch " + (15 - PlayerPrefs.GetInt ("PanRV")).ToString () + " Video Ads to Unlock this weapon";
			} 
			else if (val == 12) 
			{
				rewardType = WeaponRewardType.LightSaber;
				remaingingRewardedVideos.text = "Watch " + (30 - PlayerPrefs.GetInt ("LightSaberRV")).ToString () + " Video Ads to Unlock this weapon";
			}
		} 
		else 
		{
			txt_weaponPrice.transform.parent.gameObject.SetActive (true);
			locked.SetActive (true);
			rewardedVideoImage.SetActive (false);
			buy.SetActive (true);
			next.SetActive(false);

			btnShowRewardedVideo.SetActive (false);
		}
	}

	public void btnPurchase()
	{
		// Compares against the cash field, the value last read from PlayerPrefs. If it falls
		// short, only the click sound plays.
		if (cash >= weaponPrice [weaponIndex]) 
		{
			PlayerPrefs.SetString ("Weapon" + weaponIndex, "Unlock");
			PlayerPrefs.SetInt ("Cash", PlayerPrefs.GetInt ("Cash") - weaponPrice [weaponIndex]);

			setTotalCash (cash = PlayerPrefs.GetInt ("Cash"));
			unlockWeapons (weaponIndex);
		}
		SoundManager1.instance.ButtonClickSound ();
	}

	public void Next()
	{
		SoundManager1.instance.ButtonClickSound ();

		weaponNo = weaponIndex;
		// Next and Back move one build index forward or back from the current scene.
		Application.LoadLevel (Application.loadedLevel + 1);
	}

	public void Back()
	{
		SoundManager1.instance.ButtonClickSound ();

		Application.LoadLevel (Application.loadedLevel - 1);
	}

	public void WatchVideo()
	{
		SoundManager1.instance.ButtonClickSound ();

		// Both steps run only when plugins are initialized, and the cash arrives later through
		// GiveReward.
		if (PluginsInitialization.isPluginInitialized) 
		{
			rewardType = WeaponRewardType.EarnCash;

			ConsoliAds.Instance.ShowRewardedVideo (3);
			PluginsInitialization.isRewarded = false;
		}

		if (PluginsInitialization.isPluginInitialized) 
		{
			ConsoliAds.Instance.LoadRewarded (3);
		}
	}

	public void ShowRewardedVideo()
	{
		SoundManager1.instance.ButtonClickSound ();

		if (PluginsInitialization.isPluginInitialized) 
		{
			// Sets rewardType back to this weapon's video counter, which WatchVideo may have left at
			// the cash reward.
			unlockWeapons (weaponIndex);

			ConsoliAds.Instance.ShowRewardedVideo (3);
			PluginsInitialization.isRewarded = false;
		}

		if (PluginsInitialization.isPluginInitialized) 
		{
			ConsoliAds.Instance.LoadRewarded (3);
		}
	}

	public void successfulyPurchased()
	{
		btnUnlockAll.SetActive (false);
		Start ();
	}

	public void setWeaponPower(int val)
	{
		// Lerp with Time.deltaTime moves the fill part of the remaining distance each frame toward
		// powerRange/100. For example, power 80 targets 0.8, while the text shows the raw 80.
		power.fillAmount = Mathf.Lerp (power.fillAmount, (powerRange [val]/100), Time.deltaTime);
		txt_power.text = powerRange [val].ToString ();
	}
}

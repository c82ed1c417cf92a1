/*
 * Drives the in-level UI. It keeps one static instance and treats each child of its transform as a
 * panel, with only one panel shown at a time. Button names are routed to pause, resume, scene
 * loads and rewarded-video requests. isTimeReward is set by the button that started the video.
 * When the completion event fires, GiveReward uses it to choose between restoring the timer and
 * adding the current rage value to the stored cash.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour {

	/// <summary>
	/// Awake sets this from the first instance, and any later duplicate destroys its own
	/// GameObject, so Timer and other callers reach a single manager.
	/// </summary>
	public static UIManager instance;

	GameObject[] panels;

	public string[] house;
	public string[] classroom;
	public string[] office;

	public Text objText;
	public Text totalCash;
	public Text levelCash;

	public Slider rageSlider;

	public Button removeAds;

	public Timer m_Timer;
	private bool isTimeReward;

	[HideInInspector]
	public bool isLevelComplete;

	void Awake () 
	{
		if (instance == null) 
		{
			instance = this;
		} 
		else if (instance != this) 
		{
			Destroy (this.gameObject);
		}
	}

	void OnEnable()
	{
		if (PluginsInitialization.isPluginInitialized)
		{
			ConsoliAds.Instance.LoadRewarded (5);
		}

		// The handler is added here and removed in OnDisable, so a disabled manager stops
		// receiving completion callbacks.
		ConsoliAds.onRewardedVideoAdCompletedEvent += GiveReward;

		if (PluginsInitialization.isRemoveAds)
		{
			removeAds.gameObject.SetActive (false);
		}

		// Levels above 2 hide the rage slider and the timer object, while levels 0 to 2 hide the
		// banner instead.
		if (LevelSelection.levelNo > 2) 
		{
			rageSlider.gameObject.SetActive (false);
			m_Timer.gameObject.SetActive (false);
		} 
		else 
		{
			ConsoliAds.Instance.HideBanner ();
		}
	}

	void OnDisable()
	{
		ConsoliAds.onRewardedVideoAdCompletedEvent -= GiveReward;
	}

	public void doneRemoveAds()
	{
		removeAds.gameObject.SetActive (false);
	}

	void Start () 
	{
		// activatingPanels relies on this array being filled here.
		panels = new GameObject[transform.childCount];
		for (int i = 0; i < panels.Length; i++) 
		{
			panels [i] = transform.GetChild (i).gameObject;
		}

		getObjectiveText (ModeSelection.modeNum, LevelSelection.levelNo);

		activatingPanels (5);
	}

	/// <summary>
	/// Modes 0, 1 and 2 pick the house, classroom or office array, indexed by level; any other mode
	/// leaves the text unchanged.
	/// </summary>
	void getObjectiveText(int mode, int level)
	{
		if (mode == 0) 
		{
			objText.text = house [level];
		} 
		else if (mode == 1) 
		{
			objText.text = classroom [level];
		} 
		else if (mode == 2) 
		{
			objText.text = office [level];
		}
	}
	//........activating panels...............
	public void activatingPanels(int val)
	{
		for (int i = 0; i < panels.Length; i++) 
		{
			if (i == val) 
			{
				panels [i].SetActive (true);
			}
			else 
			{
				panels [i].SetActive (false);
			}
		}
	}
	//....................events.....................
	public void btnEvents(string name)
	{
		if (name == "Pause") 
		{
			activatingPanels (1);
			Time.timeScale = 0;
		} 
		else if (name == "Resume") 
		{
			activatingPanels (0);
			Time.timeScale = 1;
		} 
		else if (name == "Restart") 
		{
			// timeScale is restored before loading because a pause may have left it at 0.
			Time.timeScale = 1;
			Application.LoadLevel ("Loading");
		} 
		else if (name == "Home") 
		{
			Time.timeScale = 1;
			Application.LoadLevel (1);
		} 
		else if (name == "MoreApp") 
		{
			Application.OpenURL(ConsoliAds.Instance.MoreFunURL ());
		} 
		else if (name == "Rate") 
		{
			PlayerPrefs.SetInt ("Rated",1);
		} 
		else if (name == "RateUsCancel") 
		{
			activatingPanels (2);
		} 
		else if (name == "ObjOK") 
		{
			activatingPanels (0);
			Time.timeScale = 1;
		} 
		else if (name == "Next") 
		{
			// Levels below 2 advance levelNo and load build index 4; level 2 loads index 2, and
			// higher levels load index 3.
			if (GameManager.instance.currentLevel < 2)
			{
				LevelSelection.levelNo++;
				Application.LoadLevel (4);
			} 
			else if (GameManager.instance.currentLevel == 2) 
			{
				Application.LoadLevel (2);
			} 
			else 
			{
				Application.LoadLevel (3);
			}
		} 
		else if (name == "DoubleReward")
		{
			isTimeReward = false;

			if (PluginsInitialization.isPluginInitialized) 
			{
				ConsoliAds.Instance.ShowRewardedVideo (5);
				// isRewarded is cleared when the video is shown, so GiveReward accepts only the
				// first completion, and the next video is requested right away.
				PluginsInitialization.isRewarded = false;

				ConsoliAds.Instance.LoadRewarded (5);
			}
		}
		else if (name == "TimeReward")
		{
			isTimeReward = true;

			if (PluginsInitialization.isPluginInitialized) 
			{
				ConsoliAds.Instance.ShowRewardedVideo (5);
				PluginsInitialization.isRewarded = false;

				ConsoliAds.Instance.LoadRewarded (5);
			}
		}
		else if (name == "CloseRVPanel") 
		{
			Time.timeScale = 1;
			activatingPanels (7);
		}

		SoundManager1.instance.ButtonClickSound ();
	}
	//......................texts and slider........................
	public void setLevelCash(int val)
	{
		levelCash.text = val.ToString();
	}

	public void setTotalCash(int val)
	{
		totalCash.text = val.ToString();
	}

	public void setRageSliderValue(int val)
	{
		rageSlider.value = val;
	}

	public void setRageMaxValue(int val)
	{
		rageSlider.maxValue = val;
	}

	//............Give Reward........
	void GiveReward()
	{
		if (!PluginsInitialization.isRewarded) 
		{
			PluginsInitialization.isRewarded = true;

			// A time reward unpauses the game, shows panel 0 and gives the timer 120 seconds.
			// Otherwise the current rage value is shown as level cash and added to the stored
			// "Cash": rage 40 with 300 stored gives 340.
			if (isTimeReward) 
			{
				Time.timeScale = 1;
				activatingPanels (0);
				
				m_Timer.ResetTime ();
			}
			else 
			{
				setLevelCash (GameManager.instance.currentRage);

				PlayerPrefs.SetInt ("Cash",(GameManager.instance.currentRage + PlayerPrefs.GetInt ("Cash")));
				setTotalCash (PlayerPrefs.GetInt ("Cash"));
			}
		}
	}
}

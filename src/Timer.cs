/*
 * Counts down the level's remaining seconds and shows them as MM:SS. When the count reaches zero
 * it pauses the game and shows panel 6, unless the level is already complete. The start time comes
 * from levelTime, indexed by the selected level, and ResetTime sets it to 120 seconds from now.
 */
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour 
{
	int _timeMinutes;
	int _timeSeconds;

	[HideInInspector]
	public bool TimesUp;

	[HideInInspector]
	public float LevelTime = 100f;

	public float[] levelTime;

	void Start()
	{
		LevelTime = levelTime [LevelSelection.levelNo];
	}

	void OnGUI ()
	{
		var _timeDisp = (int)(LevelTime - Time.timeSinceLevelLoad);


		SetTime(this.transform.GetChild(0).gameObject.GetComponent<Text>(), _timeDisp);

		if (_timeDisp <= 0 && !TimesUp)
		{
			TimesUp = true;

			if (!UIManager.instance.isLevelComplete) 
			{
				Time.timeScale = 0;
				UIManager.instance.activatingPanels (6);
			}
		}
	}

	public void SetTime(Text timeText,int _time)
	{
		// For example, 125 seconds splits into 2 and 5 and is shown as "02:05".
		_timeSeconds = _time % 60;
		_timeMinutes = _time / 60;

		string m="";
		string s ="";

		if (_timeMinutes < 10)
		{
			m = "0" + _timeMinutes.ToString ();
		} 
		else 
		{
			m = _timeMinutes.ToString ();
		}

		if (_timeSeconds < 10)
		{
			s = "0" +_timeSeconds.ToString ();
		} 
		else 
		{
			s = _timeSeconds.ToString ();
		}
		timeText.text = m + ":" + s;
	}

	public void ResetTime()
	{
		TimesUp = false;
		LevelTime = Time.timeSinceLevelLoad + 120;
	}
}

/*
 * Copies the chosen level at Awake and holds rage; the static instance is the last one awoken.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {

	public static GameManager instance;

	public int currentLevel;
	public int currentRage;

	void Awake () 
	{
		instance = this;
		currentLevel = LevelSelection.levelNo;
	}
}

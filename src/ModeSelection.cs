/*
 * Keeps the chosen mode number in a static that outlives scene loads.
 */
using UnityEngine;

public class ModeSelection : MonoBehaviour {

	public static int modeNum;
}

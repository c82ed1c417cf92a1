using UnityEngine;

/// <summary>
/// First scene, kept across scenes: plays the button click.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class SoundManager1 : MonoBehaviour {

	public static SoundManager1 instance;

	public AudioClip click;

	AudioSource source;

	void Awake () 
	{
		instance = this;
		DontDestroyOnLoad (gameObject);
		source = GetComponent<AudioSource> ();
	}

	public void ButtonClickSound()
	{
		source.PlayOneShot (click);
	}
}

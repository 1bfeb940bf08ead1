/*
 * Plays all game sounds through one shared AudioSource, and Awake publishes this instance as the
 * static Instance. Short clips use PlayOneShot over whatever is looping, the slide and swim sounds
 * replace the looping clip, and Turn_Off stops it.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance;

    AudioSource audio;

	public AudioClip ButtonClick;
	public AudioClip SlideSound;
	public AudioClip SwimingSound;
	public AudioClip ElevatorSound;
	public AudioClip SplashSound;

	void Awake ()
	{

		Instance = this;

        audio = GetComponent<AudioSource>();

	}



	public void ButtonClickSound ()
	{
		audio.PlayOneShot (ButtonClick);

	}

	public void PlaySlideSound ()
	{
		audio.clip = SlideSound;
		audio.Play ();
		audio.loop = true;

	}

	public void Play_Swim_Sound()
	{
		audio.Stop();
		audio.loop = false;
		audio.PlayOneShot(SplashSound);
		audio.clip = SwimingSound;
		audio.Play();
		audio.loop = true;

	}

	public void Turn_Off()
	{
		audio.Stop();
		audio.loop = false;

	}

	public void Play_Elevator_Sound ()
	{
		audio.PlayOneShot (ElevatorSound);
	}
	public void Play_Wind_Sound (bool on)
	{
		// Wind is the first child object, switched on or off.
		transform.GetChild(0).gameObject.SetActive(on);
	}
}

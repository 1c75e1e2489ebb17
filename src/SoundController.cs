/*
 * Central sound player. The static PlaySound maps a soundsGame value to one of the clips assigned
 * in the Inspector and plays it once through this object's AudioSource. Shout, punch and hurt
 * sounds pick at random among their variants, so repeated events do not always sound the same.
 */
using UnityEngine;

public class SoundController : MonoBehaviour {
	public AudioClip soundDie;
	public AudioClip soundShout1;
	public AudioClip soundShout2;
	public AudioClip soundShout3;
	public AudioClip soundShout4;
	public AudioClip soundShout5;

	public AudioClip soundPunch1;
	public AudioClip soundPunch2;
	public AudioClip soundPunch3;

	public AudioClip soundTouch;

	public AudioClip soundBest;
	public AudioClip soundLose;

	public AudioClip soundHurt1;
	public AudioClip soundHurt2;
	
	public AudioClip transformSS;
	public AudioClip explosion;
	
	public AudioClip soundLaugh;

	/// <summary>
	/// Set in Start and read by PlaySound, so PlaySound must only be called after this object's
	/// Start has run.
	/// </summary>
	public static SoundController instance;

	void Start () 
	{
		instance = this;
	}
	
	/// <summary>
	/// PlayOneShot lets clips overlap on the single AudioSource instead of cutting each other off.
	/// Values with no matching case play nothing.
	/// </summary>
	public static void PlaySound (soundsGame currentSound)
	{
		switch (currentSound) 
		{

		case soundsGame.die:
			instance.GetComponent<AudioSource>().PlayOneShot(instance.soundDie);
			break;
			
		case soundsGame.shout:
			// Random.Range with int arguments excludes the upper bound, so (0, 5) yields 0 to 4,
			// one value per shout clip.
			switch (Random.Range(0, 5)) 
			{
			case 0:
				instance.GetComponent<AudioSource>().PlayOneShot(instance.soundShout1);
				break;
			case 1:
				instance.GetComponent<AudioSource>().PlayOneShot(instance.soundShout2);
				break;
			case 2:
				instance.GetComponent<AudioSource>().PlayOneShot(instance.soundShout3);
				break;
			case 3:
				instance.GetComponent<AudioSource>().PlayOneShot(instance.soundShout4);
				break;
			case 4:
				instance.GetComponent<AudioSource>().PlayOneShot(instance.soundShout5);
				break;
			}
			break;
			
		case soundsGame.punch:
			// By the same rule this yields 0, 1 or 2 for the three punch clips.
			switch (Random.Range(0, 3)) 
			{
			case 0:
				instance.GetComponent<AudioSource>().PlayOneShot(instance.soundPunch1);
				break;
			case 1:
				instance.GetComponent<AudioSource>().PlayOneShot(instance.soundPunch2);
				break;
			case 2:
				instance.GetComponent<AudioSource>().PlayOneShot(instance.soundPunch3);
				break;
			}
			break;
			
		case soundsGame.touch:
			instance.GetComponent<AudioSource>().PlayOneShot(instance.soundTouch);
			break;
			
		case soundsGame.best:
			instance.GetComponent<AudioSource>().PlayOneShot(instance.soundBest);
			break;
			
		case soundsGame.lose:
			instance.GetComponent<AudioSource>().PlayOneShot(instance.soundLose);
			break;
			
		case soundsGame.hurt:
			// Yields 0 or 1, choosing between the two hurt clips.
			switch (Random.Range(0, 2)) 
			{
				case 0:
				instance.GetComponent<AudioSource>().PlayOneShot(instance.soundHurt1);
				break;
				case 1:
				instance.GetComponent<AudioSource>().PlayOneShot(instance.soundHurt2);
				break;
			}
			break;
			
		case soundsGame.transformSS:
			instance.GetComponent<AudioSource>().PlayOneShot(instance.transformSS);
			break;
			
		case soundsGame.explosion:
			instance.GetComponent<AudioSource>().PlayOneShot(instance.explosion);
			break;
			
		case soundsGame.laugh:
			instance.GetComponent<AudioSource>().PlayOneShot(instance.soundLaugh);
			break;
		}
	}
	
}

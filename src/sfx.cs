using UnityEngine;

public class sfx : MonoBehaviour
{
	//0 caught, 1 delivered or lit, 2 wrong lamp
	public AudioClip[] sounds;
	
	public void Play (int i)
	{
		GetComponent<AudioSource>().PlayOneShot (sounds[i]);
	}
}

/*
 * Mutes or unmutes an AudioSource by switching between zero and the volume it had at Awake.
 */
using UnityEngine;

public class SoundObject : MonoBehaviour
{
	private AudioSource snd;
	private float volume;

	private void Awake()
	{
		snd = GetComponent<AudioSource>();
		volume = snd.volume;
	}

	public void setSound(bool value)
	{
		if(value)
		{snd.volume = volume;}
		else
		{snd.volume = 0;}
	}
}

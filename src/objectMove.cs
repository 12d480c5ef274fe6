/*
 * A moving object that a child trigger starts. It disables its trigger collider, plays sound and
 * particles, and moves forward at moveSpeed for stopTime seconds. Stop then halts it, and after
 * restartTime Restart returns it to its start position with the collider re-enabled. An optional
 * action clip plays five seconds after the start.
 */
using UnityEngine;

public class objectMove : MonoBehaviour 
{
	private SphereCollider col;
	private AudioSource snd;
	[SerializeField] private AudioClip snd_clip, snd_actionClip;
	private ParticleSystem prt;
	[SerializeField] private GameObject particle;
	private Vector3 start_pos;
	private Transform thisTransform;
	[SerializeField] private float stopTime = 30, moveSpeed = 30, restartTime = 15;
	
	private void Awake()
	{
		col = GetComponentInChildren<SphereCollider>();
		thisTransform = GetComponent<Transform>();
		Instantiate(particle,thisTransform);
		prt = GetComponentInChildren<ParticleSystem>();
		start_pos = thisTransform.position;
	}

	private void Start()
	{
		Instantiate(AudioManager.Instance.AudioObject, thisTransform);
		snd = GetComponentInChildren<AudioSource>();
		snd.enabled = true;
		snd.clip = snd_clip;
		// Objects with an action clip get the shorter hearing range.
		if(snd_actionClip != null)
		{
			snd.maxDistance = 80;
		}
		else
		{
			snd.maxDistance = 250;
		}
		this.enabled = false;
	}
	
	public void TriggerEnter()
	{
		col.enabled = false;
		snd.enabled = true;
		snd.Play();
		prt.Play();
		this.enabled = true;
		Invoke("Stop", stopTime);
		if(snd_actionClip != null) Invoke("Alarm",5);
	}

	private void Alarm()
	{
		snd.PlayOneShot(snd_actionClip);
	}

	private void Restart()
	{
		transform.position = start_pos;	
		col.enabled = true;
		snd.enabled = false;
	}

	private void Update()
	{
		// Moves along the local forward axis; a speed of 30 over 30 seconds covers 900 units.
		thisTransform.Translate(Vector3.forward * moveSpeed * Time.deltaTime);
	}

	private void Stop()
	{
		this.enabled = false;
		snd.Stop();
		snd.enabled = false;
		prt.Stop();
		Invoke("Restart",restartTime);
	}	
}

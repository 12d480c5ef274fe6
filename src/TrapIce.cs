/*
 * A trap that Show opens: it plays a sound and particles, registers with RestoreManager, and
 * enables Update. Once open, any trigger contact breaks it and costs the player a life, unless the
 * player is already broken or protected. Otherwise it breaks on its own after 10 seconds. Break
 * may schedule Restore, which closes and re-arms the trap.
 */
using UnityEngine;

public class TrapIce : MonoBehaviour
{
	[SerializeField] private Mesh breakMesh;
	private ParticleSystem prt;
	private SphereCollider coll;
	public Transform thisTransform;
	[SerializeField] private float restore_time = 30;
	private float time;
	/// <summary>
	/// isOpened makes Show act only once per cycle and leaves contact harmless until the trap
	/// opens.
	/// </summary>
	private bool isOpened;
	private const float time_break = 10;

	[SerializeField] private int restore_count;
	private bool isAdded;
	
	private void Awake()
	{
		prt = GetComponentInChildren<ParticleSystem>();
		coll = GetComponent<SphereCollider>();
		thisTransform = GetComponent<Transform>();
		this.enabled = false;
	}

	public void Show()
	{
		if(!isOpened)
		{
			AudioManager.Instance.PlaySpecificSound(UnityEngine.Random.Range(0,2), thisTransform);
			if(!isAdded)
			{
				isAdded = true;
				RestoreManager.Add(this);
			}
			isOpened = true;
			prt.Play();
			prt.time = 0;
			this.enabled = true;
		}
	}

	private void OnTriggerEnter(Collider col)
	{
		if (isOpened)
		{
			CancelInvoke("Break");
			if (col.CompareTag("Player") && !PlayerFlow.isPlayerBreak && !PlayerAbil4.isProtected)
			{
				LivesManager.DeductLive();
				LivesUI.Instance.DeductLive();
				PlayerFlow.Instance.setBreak();
				IngameFlow.Instance.PlayerBreak();
			}
			Break();
		}
	}
	
	private void Break()
	{
		this.enabled = false;
		coll.enabled = false;
		prt.Stop(true,ParticleSystemStopBehavior.StopEmittingAndClear);
		ObjBreakManager.Instance.BreakObject(breakMesh,gameObject.transform);
		AudioManager.Instance.PlayBreakSound(AudioManager.breakID.trap,thisTransform);
		restore_count--;
		if(restore_count > 0)
		{
			Invoke("Restore",restore_time);
		}
	}

	private void Update()
	{
		time += Time.deltaTime;
		// Particles run for the first second and then pause, which freezes the effect; after 10
		// seconds the trap breaks.
		if(time > time_break)
		{
			Break();
		}
		else if(time > 1)
		{
			prt.Pause();
		}
	}
	
	public void Restore()
	{
		this.enabled = false;
		isAdded = false;
		CancelInvoke("Restore");
		CancelInvoke("Break");
		prt.Stop(true,ParticleSystemStopBehavior.StopEmittingAndClear);
		coll.enabled = true;
		time = 0;
		isOpened = false;
	}
}

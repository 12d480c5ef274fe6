/*
 * An energy pickup. On player contact it restarts an ability through PlayerAbil, plays effects,
 * clears its particles, and disables its collider. Contact with the magnet enables Update to pull
 * it toward the player. It registers with RestoreManager once per cycle and schedules Restore
 * while restore_count remains positive.
 */
using UnityEngine;

public class ItemEnergy : MonoBehaviour
{	
	private float speed = 10;
	private Transform thisTransform;
	private ParticleSystem prt;
	private Vector3 velocity = Vector3.zero;
	private Vector3 initPos;
	[SerializeField] private float restore_time = 30;
	private SphereCollider coll;
	[SerializeField] private int restore_count;
	/// <summary>
	/// isAdded limits RestoreManager.Add to one call until Restore clears it.
	/// </summary>
	private bool isAdded;
	
	private void Awake()
	{
		thisTransform = GetComponent<Transform>();
		initPos = thisTransform.position;
		prt = GetComponentInChildren<ParticleSystem>();
		coll = GetComponent<SphereCollider>();
	}
	
	private void OnTriggerEnter(Collider col)
	{
		if (PlayerFlow.isPlayerBreak) return;
		
		if (col.CompareTag("Player"))
		{
			this.enabled = false;			
			PlayerFlow.Instance.PlayParticleGift();
			PlayerAbil.Instance.RestartStart();
			AudioManager.Instance.PlayItemSound(14);
			CameraManager.Instance.ShowMessage(6);
			prt.Stop(true,ParticleSystemStopBehavior.StopEmittingAndClear);
			coll.enabled = false;
			if(!isAdded)
			{
				isAdded = true;
				RestoreManager.Add(this);
			}
			restore_count--;
			if(restore_count > 0)
			{
				Invoke("Restore",restore_time);
			}
		}

		else if (col.CompareTag("PlayerMagnit"))
		{
			PlayerActiv0.Instance.Activate();
			this.enabled = true;
		}
	}
	
	private void Update()
	{
		speed -= 0.35f;
		thisTransform.position = Vector3.SmoothDamp(thisTransform.position, PlayerFlow.PlayerTransform.position, ref velocity, speed * Time.deltaTime);
	}
	
	public void Restore()
	{	
		// Stops movement first, then resets position, collider, speed and particles so the item
		// can be picked up again.
		this.enabled = false;
		isAdded = false;
		CancelInvoke("Restore");
		thisTransform.position = initPos;		
		coll.enabled = true;
		speed = 10;
		prt.Play(true);
	}
}

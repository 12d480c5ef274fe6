/*
 * A breakable crystal. Any trigger other than the magnet disables its collider, clears its
 * particles, reports the break, spawns pieces from breakMesh, and plays a sound and a message. It
 * registers once with RestoreManager and, while restore_count stays positive, schedules Restore,
 * which re-enables the collider and restarts the particles from the beginning.
 */
using UnityEngine;

public class ItemCrystal : MonoBehaviour
{
	[SerializeField] private Mesh breakMesh;
	private ParticleSystem prt;
	private SphereCollider coll;
	private Transform thisTransform;
	[SerializeField] private float restore_time = 30;

	[SerializeField] private int restore_count;
	private bool isAdded;
	
	private void Awake()
	{
		prt = GetComponentInChildren<ParticleSystem>();
		coll = GetComponent<SphereCollider>();
		thisTransform = GetComponent<Transform>();
	}
	
	private void OnTriggerEnter(Collider col)
	{
		if (PlayerFlow.isPlayerBreak) return;
		
		// Any collider not tagged PlayerMagnit causes the break, not only the player.
		if (!col.CompareTag("PlayerMagnit"))	
		{
			coll.enabled = false;
			prt.Stop(true,ParticleSystemStopBehavior.StopEmittingAndClear);
			IngameTypeCrystal.Instance.BreakCrystal();
			PlayerFlow.Instance.PlayParticleCrystal();
			ObjBreakManager.Instance.BreakObject(breakMesh,thisTransform);
			AudioManager.Instance.PlayBreakSound(AudioManager.breakID.crystal,thisTransform);
			CameraManager.Instance.ShowMessageCrystal();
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
	}
	
	public void Restore()
	{
		this.enabled = false;
		isAdded = false;
		CancelInvoke("Restore");
		coll.enabled = true;
		prt.Play();
		prt.time = 0;
	}
}

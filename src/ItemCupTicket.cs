/*
 * A cup-unlock pickup. On player contact it unlocks a new cup, briefly slows time, plays effects,
 * and disables its collider. Contact with the magnet enables Update, which pulls it toward the
 * player. The code here never re-enables the collider, so it is collected once.
 */
using UnityEngine;

public class ItemCupTicket : MonoBehaviour
{	
	private float speed = 10;
	private Transform thisTransform;
	private ParticleSystem prt;
	private Vector3 velocity = Vector3.zero;
	private SphereCollider coll;
	
	private void Awake()
	{
		thisTransform = GetComponent<Transform>();
		prt = GetComponentInChildren<ParticleSystem>();
		coll = GetComponent<SphereCollider>();
	}
	
	private void OnTriggerEnter(Collider col)
	{
		if (PlayerFlow.isPlayerBreak) return;
		
		if (col.CompareTag("Player"))
		{
			this.enabled = false;
			coll.enabled = false;
			PlayerFlow.Instance.PlayParticleTime();
			AudioManager.Instance.PlayItemSound(UnityEngine.Random.Range(0,3));
			CameraManager.Instance.SlowMoActivate(0.15f);
			CameraManager.Instance.ShowMessage(3);
			prt.Stop(true,ParticleSystemStopBehavior.StopEmittingAndClear);
			MenuCups.Instance.UnlockNewCup();
		}

		else if (col.CompareTag("PlayerMagnit"))
		{
			PlayerActiv0.Instance.Activate();
			this.enabled = true;
		}
	}
	
	private void Update()
	{
		// speed falls 0.35 per frame, which shrinks the smoothing time so the pull speeds up.
		speed -= 0.35f;
		thisTransform.position = Vector3.SmoothDamp(thisTransform.position, PlayerFlow.PlayerTransform.position, ref velocity, speed * Time.deltaTime);
	}
}

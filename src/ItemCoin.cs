/*
 * A gift pickup. On player contact it counts a gift, updates the gift UI and stats, plays effects,
 * and hides itself by clearing particles and disabling its collider. Contact with the magnet
 * enables Update, which draws it toward the player. Restore returns it to its start position and
 * re-arms it.
 */
using UnityEngine;

public class ItemCoin : MonoBehaviour
{	
	private float speed = 10;
	private Transform thisTransform;
	private ParticleSystem prt;
	private Vector3 velocity = Vector3.zero;
	private Vector3 initPos;
	[SerializeField] private float restore_time = 30;
	private SphereCollider coll;

	[SerializeField] private int restore_count;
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
			// Only Update moves the item, so disabling it here ends any magnet pull.
			this.enabled = false;
			CoinsManager.AddGift();
			CoinsManager.UpdateGiftsUI(CoinsManager.giftsID.ingame,false);
			PlayerFlow.Instance.PlayParticleGift();
			AudioManager.Instance.PlayItemSound(UnityEngine.Random.Range(0,3));
			CameraManager.Instance.ShowMessageGift();
			prt.Stop(true,ParticleSystemStopBehavior.StopEmittingAndClear);
			coll.enabled = false;
			PlayerStat.GiftPick++;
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
		// speed drops 0.35 per frame regardless of frame time, so the pull tightens sooner at
		// higher frame rates.
		speed -= 0.35f;
		thisTransform.position = Vector3.SmoothDamp(thisTransform.position, PlayerFlow.PlayerTransform.position, ref velocity, speed * Time.deltaTime);
	}
	
	public void Restore()
	{	
		this.enabled = false;
		isAdded = false;
		// Cancels any pending scheduled Restore, so a call made from elsewhere isn't repeated
		// later.
		CancelInvoke("Restore");
		thisTransform.position = initPos;		
		coll.enabled = true;
		speed = 10;
		prt.Play(true);
	}
}

/*
 * A pickup that, on player contact, clears its mesh particles, plays a burst, and grows a sphere
 * collider toward radius 3 while pushing the player each frame. Contact with the magnet instead
 * pulls it toward the player. It registers once with RestoreManager and schedules Restore while
 * restore_count stays positive.
 */
using UnityEngine;

public class ItemBoom : MonoBehaviour
{
	private float speed = 10;
	private Transform thisTransform;
	private Vector3 velocity = Vector3.zero;
	private Vector3 initPos;
	private float maxBoom = 3;
	private float checkBoom = 2.9f;
	
	[SerializeField] private ParticleSystem prt_mesh, prt_boom;
	[SerializeField] private SphereCollider col_boom;
	[SerializeField] private float restore_time = 30;
	/// <summary>
	/// currentBoom is the growing collider radius, and velocityBoom is the velocity state
	/// SmoothDamp keeps.
	/// </summary>
	private float currentBoom,velocityBoom;
	private bool isMove, isBoom;

	[SerializeField] private int restore_count;
	private bool isAdded;
	
	private void Awake()
	{
		thisTransform = transform;
		initPos = thisTransform.position;
	}
	
	private void OnTriggerEnter(Collider col)
	{
		if (PlayerFlow.isPlayerBreak) return;
		
		if (col.CompareTag("Player") && !isBoom)
		{
			isMove = false;
			isBoom = true;
			currentBoom = 0;
			col_boom.enabled = true;
			this.enabled = true;
			prt_mesh.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
			prt_boom.Play(true);					
			AudioManager.Instance.PlayItemSound(13);
			CameraManager.Instance.ShowMessage(7);
			CameraManager.Instance.SlowMo();
			if(!isAdded)
			{
				isAdded = true;
				RestoreManager.Add(this);
			}
			// Starting at 2, the first pickup leaves 1 and schedules Restore; the second leaves 0
			// and schedules nothing.
			restore_count--;
			if(restore_count > 0)
			{
				Invoke("Restore",restore_time);
			}
		}

		else if (col.CompareTag("PlayerMagnit") && !isBoom)
		{
			isMove = true;
			PlayerActiv0.Instance.Activate();
			this.enabled = true;
		}
	}
	
	private void Update()
	{
		if (PlayerFlow.isPlayerBreak) return;
		
		if(isMove)
		{
			// speed falls 20 per second, which shrinks the smoothing time so the item closes in
			// faster.
			speed -= 20 * Time.deltaTime;
			thisTransform.position = Vector3.SmoothDamp(thisTransform.position, PlayerFlow.PlayerTransform.position, ref velocity,speed * Time.deltaTime);
		}
		else if(isBoom)
		{
			thisTransform.position = new Vector3(thisTransform.position.x, thisTransform.position.y + 0.001f, thisTransform.position.z);
			currentBoom = Mathf.SmoothDamp(currentBoom,maxBoom, ref velocityBoom,0.15f);
			col_boom.radius = currentBoom;
			PlayerFlow.Instance.Impulse ();
			// SmoothDamp only approaches 3, so the stop check uses 2.9.
			if(currentBoom >= checkBoom)
			{
				Stop();
			}
		}
	}
	
	private void Stop()
	{
		this.enabled = false;
		col_boom.enabled = false;
	}
	
	public void Restore()
	{	
		this.enabled = false;
		isAdded = false;
		CancelInvoke("Restore");
		prt_mesh.Play(true);
		thisTransform.position = initPos;
		isBoom = false;
		isMove = false;
		speed = 10;
	}
}

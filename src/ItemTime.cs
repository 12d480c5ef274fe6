/*
 * A time pickup. On player contact it adds the saved timeAdd value to the remaining time, shows
 * the timer, plays effects, and deactivates the object. Contact with the magnet enables Update to
 * pull it toward the player. Restore resets position and speed and reactivates it.
 */
using UnityEngine;

public class ItemTime : MonoBehaviour
{	
	private float speed = 10;
	private Transform thisTransform;
	private Vector3 velocity = Vector3.zero;
	private Vector3 initPos;
	[SerializeField] private float restore_time = 30;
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
		
		if (col.CompareTag("Player"))
		{
			this.enabled = false;
			// The bonus is read from the saved type values on every pickup and parsed as an
			// integer.
			IngameTypeTime.Instance.TimeLeft += intParse.ParseFast(Saving.getData(Saving.Static.typeValues,"timeAdd"));
			PlayerFlow.Instance.PlayParticleTime();
			AudioManager.Instance.PlayItemSound(UnityEngine.Random.Range(6,9));
			gameObject.SetActive(false);
			CameraManager.Instance.ShowMessage(1);
			if(!isAdded)
			{
				isAdded = true;
				RestoreManager.Add(this);
			}
			// A restore_count of 1 becomes 0 here, so no Restore is scheduled and the item stays
			// gone.
			restore_count--;
			if(restore_count > 0)
			{
				Invoke("Restore",restore_time);
			}
			IngameTypeTime.Instance.ShowTimer();
		}

		else if (col.CompareTag("PlayerMagnit"))
		{
			PlayerActiv0.Instance.Activate();
			this.enabled = true;
		}
	}
	
	private void Update()
	{
		speed -= 20 * Time.deltaTime;
		thisTransform.position = Vector3.SmoothDamp(thisTransform.position, PlayerFlow.PlayerTransform.position, ref velocity, speed * Time.deltaTime);
	}
	
	public void Restore()
	{
		this.enabled = false;
		isAdded = false;
		CancelInvoke("Restore");	
		thisTransform.position = initPos;
		speed = 10;
		gameObject.SetActive(true);
	}
}

/*
 * A speed pickup. On player contact it activates PlayerSpeed, plays effects, and deactivates its
 * whole GameObject. Contact with the magnet enables Update, which pulls it toward the player.
 * Restore puts it back at its spawn point and reactivates it.
 */
using UnityEngine;

public class ItemSpeed : MonoBehaviour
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
			PlayerSpeed.Instance.Activate();
			PlayerFlow.Instance.PlayParticleSpeed();
			AudioManager.Instance.PlayItemSound(UnityEngine.Random.Range(3,6));
			gameObject.SetActive(false);
			CameraManager.Instance.ShowMessage(0);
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
		// speed falls 20 per second of game time; after 0.25 s it is 5, which halves the smoothing
		// time.
		speed -= 20 * Time.deltaTime;
		thisTransform.position = Vector3.SmoothDamp(thisTransform.position, PlayerFlow.PlayerTransform.position, ref velocity, speed * Time.deltaTime);
	}
	
	public void Restore()
	{
		this.enabled = false;
		isAdded = false;
		CancelInvoke("Restore");
		// The position is reset before reactivation, so the item reappears at initPos.
		thisTransform.position = initPos;
		speed = 10;
		gameObject.SetActive(true);
	}
}

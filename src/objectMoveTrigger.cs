/*
 * Forwards any trigger entry to TriggerEnter on the parent objectMove, which starts its run.
 */
using UnityEngine;

public class objectMoveTrigger : MonoBehaviour
{
	private objectMove main;
	
	[SerializeField] private AudioSource snd;

	private void Awake()
	{
		main = GetComponentInParent<objectMove>();
	}

	private void OnTriggerEnter()
	{
		main.TriggerEnter();
	}
}

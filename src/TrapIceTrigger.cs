/*
 * Opens the parent TrapIce when anything enters this trigger.
 */
using UnityEngine;

public class TrapIceTrigger : MonoBehaviour
{
	private TrapIce trapIce;

	private void Awake()
	{
		trapIce = GetComponentInParent<TrapIce>();
	}

	private void OnTriggerEnter()
	{
		trapIce.Show();
	}
}

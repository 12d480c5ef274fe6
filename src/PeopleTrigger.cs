/*
 * Forwards any trigger entry to TriggerEnter on the parent People component.
 */
using UnityEngine;

public class PeopleTrigger : MonoBehaviour
{
	private People people;

	private void Awake()
	{
		people = GetComponentInParent<People>();
	}

	private void OnTriggerEnter()
	{
		people.TriggerEnter();
	}
}

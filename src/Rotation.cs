/*
 * Spins the object about its local Z axis each physics step, only while it is visible.
 */
using UnityEngine;

public class Rotation : MonoBehaviour
{
	private Transform thisTransform;
	[SerializeField] private float rotate_speed = 5f;

	private void Awake()
	{
		thisTransform = GetComponent<Transform>();
		this.enabled = false;
	}

	private void OnBecameVisible()
	{
		this.enabled = true;
	}

	private void OnBecameInvisible()
	{
		this.enabled = false;
	}

	private void FixedUpdate()
	{
		// The value is degrees per physics step: 5 at 50 steps a second gives 250 degrees a
		// second.
		thisTransform.Rotate(new Vector3(0,0,rotate_speed));
	}
}

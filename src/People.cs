/*
 * Animates a character only while a bounding sphere of radius 0.5 at its position is visible to
 * the main camera. It uses a CullingGroup created on the first enable and disposed on destroy.
 * TriggerEnter plays the "hand" state on layer 1 from the start.
 */
using UnityEngine;

public class People : MonoBehaviour
{
	private Animator anim;

	private CullingGroup m_CullingGroup;
	private float cullingRadius = 0.5f;

	private void Awake()
	{
		anim = GetComponentInParent<Animator>();
	}

	private void OnEnable ()
	{
		if (m_CullingGroup == null)
		{
			m_CullingGroup = new CullingGroup();
			m_CullingGroup.targetCamera = Camera.main;
			// The sphere stays at the position from enable time; moving the object afterwards does
			// not update it.
			m_CullingGroup.SetBoundingSpheres(new BoundingSphere[]{new BoundingSphere(transform.position, cullingRadius)});
			m_CullingGroup.SetBoundingSphereCount(1);
			m_CullingGroup.onStateChanged = OnStateChanged;
			anim.enabled = false;
		}
		m_CullingGroup.enabled = true;
	}

	private void OnDisable ()
	{
		if (m_CullingGroup != null)
		{
			m_CullingGroup.enabled = false;
		}
		anim.enabled = true;
	}

	private void OnDestroy ()
	{
		if (m_CullingGroup != null)
			m_CullingGroup.Dispose();
	}

	private void OnStateChanged(CullingGroupEvent sphere)
	{
		if (sphere.hasBecomeVisible)
			anim.enabled = true;
		 if (sphere.hasBecomeInvisible)
			anim.enabled = false;
	}

	public void TriggerEnter()
	{
		anim.Play("hand",1,0);
	}
}

/*
 * Grows a sphere collider that follows the player from radius 0 toward the boom power, and
 * switches itself off once it is close to full size.
 */
using UnityEngine;

public class PlayerAbil3impulse : MonoBehaviour
{
    private SphereCollider col_boom;
    private Transform thisTransform;

    private float maxBoom;
    private float checkBoom;
    private float currentBoom;

    private float velocity;
    private const float upRadius = .2f;

    private void Awake()
    {
        col_boom = GetComponentInChildren<SphereCollider>();
        thisTransform = GetComponent<Transform>();

        // Starts disabled so Update runs only after Boom.
        enabled = false;
    }

    public float BoomPower
    {
        set
        {
            maxBoom = value;
            checkBoom = maxBoom - .1f;
        }
    }

    public void Boom()
    {
        currentBoom = 0;
        col_boom.enabled = true;

        enabled = true;
    }

    private void Update()
    {
        thisTransform.localPosition = PlayerFlow.PlayerTransform.position;

        currentBoom = Mathf.SmoothDamp(currentBoom, maxBoom, ref velocity, upRadius);
        col_boom.radius = currentBoom;

        // SmoothDamp only approaches its target, so the check stops 0.1 short of it; with power 3
        // the growth stops near 2.9.
        if (currentBoom >= checkBoom)
        {
            Stop();
        }
    }

    private void Stop()
    {
        enabled = false;
        col_boom.enabled = false;
    }
}

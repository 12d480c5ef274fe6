/*
 * Pauses this ParticleSystem in Awake and plays it only while its renderer is visible, resuming
 * from where it paused.
 */
using UnityEngine;

public class CustomParticleCulling : MonoBehaviour
{
    private ParticleSystem prt;

    private void Awake()
    {
        prt = GetComponent<ParticleSystem>();
        prt.Pause();
    }

    private void OnBecameVisible()
    {
        prt.Play();
    }

    private void OnBecameInvisible()
    {
        prt.Pause();
    }
}

/*
 * Plays a voice sound at this object's transform whenever any collider enters its trigger.
 */
using UnityEngine;

public class ChildVoice : MonoBehaviour
{
    Transform thisTransform;

    void Awake()
    {
        thisTransform = GetComponent<Transform>();
    }

    void OnTriggerEnter()
    {
        AudioManager.Instance.PlayVoiceSound(thisTransform);
    }
}

/*
 * Exposes the most recently awakened instance and lets callers point its flare batch at the
 * current Camera.main.
 */
using UnityEngine;

public class FlareObject : MonoBehaviour
{
    public static FlareObject Instance { get; private set; }

    private ProFlareBatch flareBatch;

    private void Awake()
    {
        Instance = this;
        flareBatch = GetComponent<ProFlareBatch>();
    }

    public void UpdateCamera()
    {
        flareBatch.GameCamera = Camera.main;
    }
}

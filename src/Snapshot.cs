/*
 * Renders the attached camera into 512×512 render textures for two images. The start snapshot is
 * taken once and not again until ResetStart clears the flag, while the last-point snapshot is
 * replaced on every call. Each coroutine waits for the end of the frame, points the camera at a
 * new texture, renders once, clears the target and shows the texture.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Snapshot : MonoBehaviour
{
    public RawImage img_start, img_lastpoint;
    private RenderTexture rt_start, rt_point;
    private static Camera cam;
    private bool isStart;

    public static Snapshot Instance
    {
        get; private set;
    }

    private void Awake()
    {
        Instance = this;
        cam = GetComponent<Camera>();
    }

    public void ResetStart()
    {
        isStart = false;
    }

    public void TakeScreenshotStart()
    {
        // isStart blocks repeat captures, so the start image keeps its first frame until
        // ResetStart is called.
        if (!isStart)
        {
            isStart = true;
            StartCoroutine(SaveScreenshot_Start());
        }
    }

    public void TakeScreenshotPoint()
    {
        StartCoroutine(SaveScreenshot_Point());
    }

    IEnumerator SaveScreenshot_Start()
    {
        yield return new WaitForEndOfFrame();

        rt_start = new RenderTexture(512, 512, 16, RenderTextureFormat.Default);
        cam.targetTexture = rt_start;
        cam.Render();
        cam.targetTexture = null;

        img_start.texture = rt_start;

        yield return 0;
    }

    IEnumerator SaveScreenshot_Point()
    {
        yield return new WaitForEndOfFrame();

        // Each call allocates a new RenderTexture, so the earlier one is destroyed first.
        if (rt_point != null)
        {
            Destroy(rt_point);
        }
        rt_point = new RenderTexture(512, 512, 16, RenderTextureFormat.Default);
        cam.targetTexture = rt_point;
        cam.Render();
        cam.targetTexture = null;

        img_lastpoint.texture = rt_point;

        yield return 0;
    }
}

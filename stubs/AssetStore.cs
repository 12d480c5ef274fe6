// Stand-in for the asset-store scripts the game uses: the spline follower (SplineController,
// SplineInterpolator, OnEndCallback), the lens-flare batch (ProFlareBatch), the mesh combiner
// (MergeMeshes) and Cinemachine's impulse source. Plain: they keep what they were told.
using UnityEngine;

public delegate void OnEndCallback();

/// <summary>
/// Follows its spline for Duration seconds of game time, then calls the callback it was given.
/// </summary>
public class SplineController : MonoBehaviour
{
    public float Duration = 10f;

    private OnEndCallback onEnd;

    public bool IsFollowing { get { return IsInvoking("EndSpline"); } }

    public void FollowSpline(OnEndCallback callback)
    {
        onEnd = callback;
        CancelInvoke("EndSpline");
        Invoke("EndSpline", Duration);
    }

    public void Restore()
    {
        CancelInvoke("EndSpline");
    }

    private void EndSpline()
    {
        onEnd?.Invoke();
    }
}

public class SplineInterpolator : MonoBehaviour
{
}

public class ProFlareBatch : MonoBehaviour
{
    public Camera GameCamera;
}

/// <summary>
/// Counts how often the child meshes were combined.
/// </summary>
public class MergeMeshes : MonoBehaviour
{
    public int CombineCount { get; private set; }

    public void Combine()
    {
        CombineCount++;
    }
}

namespace Cinemachine
{
    /// <summary>
    /// Counts the camera shakes asked for.
    /// </summary>
    public class CinemachineImpulseSource : Behaviour
    {
        public int ImpulseCount { get; private set; }

        public void GenerateImpulse()
        {
            ImpulseCount++;
        }
    }
}

using UnityEngine;

/// <summary>
/// Checkpoint mode: fixed gates in order for normal levels, or endless chained cup paths in cup
/// levels.
/// </summary>
public class IngameTypeCheck : MonoBehaviour
{
    public static IngameTypeCheck Instance { get; private set; }

    private IngameTypeCheckItem[] checkPoints;
    /// <summary>
    /// 999 is the "not started" marker; Begin turns it into 0, and checkpoint restores may put a
    /// saved index back in its place.
    /// </summary>
    private int currentCheckpoint = 999;
    private int CupCheckID;

    [SerializeField]
    private IngameTypeCheckCup firstCup;
    private IngameTypeCheckCup currentCup;
    private MeshRenderer mesh_arrow;

    public void SetCupCheck(IngameTypeCheckCup obj)
    {
        currentCup = obj;
    }

    private int result;
    public int Result
    {
        get { return result; }
    }

    private void Awake()
    {
        Instance = this;

        checkPoints = GetComponentsInChildren<IngameTypeCheckItem>(true);
        mesh_arrow = IngameTypeCheckArrow.ArrowTransform.GetComponent<MeshRenderer>();
    }

    public int CurrentCheckpoint
    {
        get { return currentCheckpoint; }
        set { currentCheckpoint = value; }
    }

    /**
	 * Prepare Checkpoint for Start 
	 */
    public void Prepare()
    {
        HideArrow();

        if (currentCheckpoint != 999)
        {
            // The index can equal the length once every gate is passed, so the bounds check guards
            // the array.
            if (currentCheckpoint < checkPoints.Length)
            {
                checkPoints[currentCheckpoint].Activate(false);
            }
            currentCheckpoint = 999;
        }
    }

    /**
	 * Activate first Checkpoints
	 */
    public void Begin()
    {
        if (currentCheckpoint == 999)
        {
            currentCheckpoint = 0;
        }

        if (GameInfo.IsCup)
        {
            // The cup score starts over only at Begin; path selection and the task goal both read
            // it.
            result = 0;
            firstCup.StartCheck();
        }
        else
        {
            Finish.Activate(false);
        }

        // In a cup run this also lights a fixed gate by index, alongside the first cup path. A
        // level restored past its last gate lights the finish instead, as NextCheckpoint does.
        if (currentCheckpoint < checkPoints.Length)
        {
            checkPoints[currentCheckpoint].Activate(true);
        }
        else if (!GameInfo.IsCup)
        {
            Finish.Activate(true);
            return;
        }
        mesh_arrow.enabled = true;
        enabled = true;
    }

    /**
     * Hide Arrow and stop update
     */
    public void Break()
    {
        HideArrow();

        if (currentCheckpoint < checkPoints.Length)
        {
            checkPoints[currentCheckpoint].Activate(false);
        }
    }

    /**
     * Hide Arrow and stop update
     */
    private void HideArrow()
    {
        mesh_arrow.enabled = false;
        enabled = false;
    }

    /**
	 * Check if last Checkpoints is active
	 */
    public bool FinishType()
    {
        HideArrow();
        // Done only once the index has moved past the last gate.
        return currentCheckpoint >= checkPoints.Length;
    }

    /**
	 * Activate next Checkpoint
	 * Deactivate current Checkpoint
	 */
    public void NextCheckpoint()
    {
        currentCheckpoint++;
        result++;


        if (GameInfo.IsCup)
        {
            currentCup.NextCheck();

            // In a cup run the task is met once the passed-gate count reaches the goal, e.g. a
            // goal of 20 completes on the 20th gate.
            if (GameInfo.IsTask && !GameInfo.IsTaskDone && result >= GameInfo.Task_goal)
            {
                GameInfo.IsTaskDone = true;
                TaskUI.Instance.Done();
            }
        }
        else
        {
            if (currentCheckpoint < checkPoints.Length)
            {
                checkPoints[currentCheckpoint].Activate(true);
            }
            else
            {
                //All Checkpoints activated, finish now!!
                HideArrow();
                Finish.Activate(true);
            }
        }
    }

    /// <summary>
    /// Runs only while enabled; HideArrow disables it before the index can pass the last gate and
    /// break the lookup.
    /// </summary>
    private void Update()
    {
        if (GameInfo.IsCup)
        {
            //Rotate arrow to pointer = current cup check
            IngameTypeCheckArrow.ArrowTransform.LookAt(currentCup.CurrentTransform);
        }
        else
        {
            //Rotate arrow to pointer = current check
            IngameTypeCheckArrow.ArrowTransform.LookAt(checkPoints[currentCheckpoint].CheckTransform);
        }

    }
}

/*
 * One segment of a cup course: its checkpoint items light up in order, and after the last one a
 * randomly picked next segment starts. The next segment comes from one of three lists chosen by
 * the current score.
 */
using UnityEngine;

public class IngameTypeCheckCup : MonoBehaviour
{
    private IngameTypeCheckItem[] checkPoints;
    private int curCheck;

    [SerializeField]
    private IngameTypeCheckCup[] checkNextCup_low;

    [SerializeField]
    private IngameTypeCheckCup[] checkNextCup_med;

    [SerializeField]
    private IngameTypeCheckCup[] checkNextCup_hard;

    public Transform CurrentTransform
    {
        get { return checkPoints[curCheck].CheckTransform; }
    }

    public void StartCheck()
    {
        // Filled on first use and kept, including inactive children, so a segment can be restarted
        // later without searching again.
        if (checkPoints == null)
        {
            checkPoints = GetComponentsInChildren<IngameTypeCheckItem>(true);
        }
        curCheck = 0;
        // Registers this segment as the current one, so IngameTypeCheck forwards NextCheckpoint
        // here and aims the arrow at CurrentTransform.
        IngameTypeCheck.Instance.SetCupCheck(this);
        checkPoints[curCheck].Activate(true);
    }

    public void NextCheck()
    {
        curCheck++;

        if (curCheck < checkPoints.Length)
        {
            checkPoints[curCheck].Activate(true);
        }
        else
        {
            ActivateNextPath();
        }
    }

    private void ActivateNextPath()
    {
        // Picks the list by score: below 35 is low, below 100 is medium, otherwise hard. A score
        // of 40 therefore starts a random medium segment.
        if (IngameTypeCheck.Instance.Result < 35)
        {
            checkNextCup_low[Random.Range(0, checkNextCup_low.Length)].StartCheck();
        }
        else if (IngameTypeCheck.Instance.Result < 100)
        {
            checkNextCup_med[Random.Range(0, checkNextCup_med.Length)].StartCheck();
        }
        else
        {
            checkNextCup_hard[Random.Range(0, checkNextCup_hard.Length)].StartCheck();
        }
    }
}

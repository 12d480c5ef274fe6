using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Level objects changed during a run (picked-up items, broken or moved obstacles, traps) register
/// here and are put back by their own Restore. A checkpoint marks what is kept: a restart from it
/// puts back only what changed since, a full restart everything.
/// </summary>
public static class RestoreManager
{
    private static List<MonoBehaviour> added;
    private static List<MonoBehaviour> marked;

    private static void Prepare()
    {
        if (added == null)
        {
            added = new List<MonoBehaviour>();
            marked = new List<MonoBehaviour>();
        }
    }

    /// <summary>
    /// obj must be one of the level scripts with a public Restore(). Adding twice is harmless.
    /// </summary>
    public static void Add(MonoBehaviour obj)
    {
        Prepare();
        added.Add(obj);
    }

    /// <summary>
    /// A checkpoint: what changed so far stays changed on a restart from this point.
    /// </summary>
    public static void Mark()
    {
        Prepare();
        marked.AddRange(added);
        marked.RemoveAll(obj => obj == null);
        added.Clear();
    }

    /// <summary>
    /// A full restart: the next Restore puts back everything since the level began.
    /// </summary>
    public static void Restart()
    {
        Prepare();
        added.AddRange(marked);
        marked.Clear();
    }

    /// <summary>
    /// Puts back every object changed since the last mark, once each, and forgets them. Objects
    /// destroyed since (those of an earlier level) are skipped.
    /// </summary>
    public static void Restore()
    {
        Prepare();
        List<MonoBehaviour> restored = new List<MonoBehaviour>();
        foreach (MonoBehaviour obj in added.ToArray())
        {
            if (obj != null && !restored.Contains(obj))
            {
                restored.Add(obj);
                RestoreObject(obj);
            }
        }
        added.Clear();
    }

    private static void RestoreObject(MonoBehaviour obj)
    {
        switch (obj)
        {
            case BreakScript o:
                o.Restore();
                break;
            case CarMove o:
                o.Restore();
                break;
            case DynamicMove o:
                o.Restore();
                break;
            case FallObj o:
                o.Restore();
                break;
            case ItemBoom o:
                o.Restore();
                break;
            case ItemCoin o:
                o.Restore();
                break;
            case ItemCrystal o:
                o.Restore();
                break;
            case ItemEnergy o:
                o.Restore();
                break;
            case ItemSpeed o:
                o.Restore();
                break;
            case ItemTime o:
                o.Restore();
                break;
            case TrapIce o:
                o.Restore();
                break;
        }
    }
}

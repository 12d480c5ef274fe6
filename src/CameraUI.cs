/*
 * Holds Inspector-assigned Animator references for the health, gifts, ability, pause, time and
 * task UI panels.
 */
using UnityEngine;

public class CameraUI : MonoBehaviour
{
    [SerializeField] private Animator health_ui;
    [SerializeField] private Animator gifts_ui;
    [SerializeField] private Animator ability_ui;
    [SerializeField] private Animator pause_ui;
    [SerializeField] private Animator time_ui;
    [SerializeField] private Animator task_ui;

    private void Start()
    {

    }
}

/*
 * Keeps a separate rigidbody with a sphere collider on this object's position each physics step.
 * The sphere is sized from the saved value times the multiplier item. Activate plays its effect
 * and sound.
 */
using System.Globalization;
using UnityEngine;

public class PlayerActiv0 : MonoBehaviour
{
    // AWAKE
    public static PlayerActiv0 Instance { get; private set; }

    [SerializeField] private Rigidbody rb;
    private SphereCollider col;
    [SerializeField] private ParticleSystem prt;

    // HIDDEN
    private new Transform transform;

    private void Awake()
    {
        Instance = this;

        transform = GetComponent<Transform>();

        prt = GetComponentInChildren<ParticleSystem>();
        col = rb.GetComponent<SphereCollider>();
    }

    // Start, after every equipped part's Awake, so the multiplier item is found in any slot order.
    private void Start()
    {
        if(PlayerActiv4.Instance != null)
        {
            // The saved value is a single number, so "2" with a multiplier of 1.2 gives radius
            // 2.4.
            col.radius = float.Parse(Saving.getData(Saving.Player.equipValues, "eq5"), CultureInfo.InvariantCulture) * PlayerActiv4.Instance.MultiPower;
        } else
        {
            col.radius = float.Parse(Saving.getData(Saving.Player.equipValues, "eq5"), CultureInfo.InvariantCulture);
        }
    }

    private void FixedUpdate()
    {
        // FOLLOW
        rb.MovePosition(transform.position);
    }

    public void Activate()
    {
        prt.Play();

        AudioManager.Instance.PlayEquipSound(4);
    }
}

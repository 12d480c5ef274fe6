/*
 * Drives the sledge's run. startMove resets state and reads speed and turn rates from Saving. Each
 * FixedUpdate then pushes the Rigidbody forward, applies steering torque, adds a growing fall
 * force while airborne, and slows the body after a break. Collision callbacks keep a contact count
 * that switches between ground and air behaviour and choose the turn rate for ground, ice or air,
 * and Update blends the turn and up/down animation values from the same state. PlayerBreak and
 * PlayerFinish lead to a slowdown that ends kinematic, and Restart freezes the body until
 * startMove runs again.
 */
using System.Globalization;
using Cinemachine;
using UnityEngine;

public class PlayerFlow : MonoBehaviour
{
    public static PlayerFlow Instance { get; private set; }

    //Variables impulse
    [SerializeField] CinemachineImpulseSource impulseBreak;
    [SerializeField] CinemachineImpulseSource impulseExp;

    private Animator playerAnim;
    private Rigidbody rb;
    private Vector3 movement;
    /// <summary>
    /// Static, so PlayerTransform can be read without an instance. Awake sets it to this object's
    /// transform and the public setter can replace it, which changes the transform used for the
    /// roll check, the pitch and the explosion origin.
    /// </summary>
    private static Transform playerTransform;

    private float speed;
    private float speed_normal;
    private float speed_slow;
    /// <summary>
    /// Steering torque per physics step. It is 0 during the start delay, rotate_normal on ground,
    /// ice_rotation on ice, and air_rotation from 0.1 s after the last contact ends.
    /// </summary>
    private float rotate_step;
    private float rotate_normal;
    private float acceleration_time;
    /// <summary>
    /// Set by PlayerBreak and PlayerFinish and cleared only in startMove when it starts from a
    /// kinematic body. While it is set, FixedUpdate slows the body and the roll and warning-ground
    /// checks are skipped.
    /// </summary>
    public static bool isPlayerBreak;
    [SerializeField] private float maxDepenetrationVelocity = 1.0f;

    private Quaternion rot;
    /// <summary>
    /// Pitch-to-acceleration multiplier, copied into angle_acceleration on start and on each
    /// contact. angle_acceleration is 0 in the air and after a break or finish, so slope pitch only
    /// matters on the ground.
    /// </summary>
    private const float angleSpeed = 8.0f;
    private float angle_acceleration;
    private float angele_axis;

    /// <summary>
    /// Airborne accumulators: every collision exit resets them to 10 and 3, and playerGravity grows
    /// them each physics step.
    /// </summary>
    private float down_speed;
    private float down_rotate;

    /// <summary>
    /// Velocity state that SmoothDamp keeps for acceleration_current; it must persist between
    /// calls.
    /// </summary>
    private float acceleration_previous;
    private float acceleration_current;
    private float acceleration_goal;

    /// <summary>
    /// Per-frame steps for the animation blends. Turn spans -1 to 1, so 0.2 reaches full lock from
    /// centre in 5 frames; up_down climbs from 0 to 1 in about 14 frames.
    /// </summary>
    private float velocityTurn = 0.2f;
    private float velocityUpDown = 0.075f;

    private float col_angle;
    private float current_AnimTurn;
    private float current_AnimUpDown;
    private int animTurnHash;
    private int animUpDownHash;
    private bool isTurnDone;
    private bool itUpDownDone;

    /// <summary>
    /// Number of colliders currently touched, where 0 means airborne. enterNear_index and
    /// enterIce_index count touching tagged colliders the same way, so leaving one of two
    /// overlapping pieces doesn't end the effect.
    /// </summary>
    private int colision_index;
    private int enterNear_index;
    private int enterIce_index;
    private float inAirTime;

    private string tempStr;
    /// <summary>
    /// Shared scratch for an ID and a skin index. UpdatePlayerSkin writes the animal values and
    /// then overwrites them with the sledge values, so afterwards it holds the sledge pair that
    /// SledgeID and PlayerBreak read.
    /// </summary>
    private static int[] skinData = new int[2];

    [SerializeField] BoxCollider BreakTrigger;
    private const string sAirRotation = "airRotation";
    private const string sUntagged = "Untagged";
    private const string sGroundNear = "ground_near";
    private const string sGroundIce = "ground_ice";
    private const string sGroundWarn = "ground_warning";

    private void Awake()
    {
        Instance = this;

        rb = GetComponent<Rigidbody>();
        // Caps how fast the physics engine may push the body out of overlapping colliders.
        rb.maxDepenetrationVelocity = maxDepenetrationVelocity;

        playerTransform = GetComponent<Transform>();

        animTurnHash = Animator.StringToHash("turn");
        animUpDownHash = Animator.StringToHash("up_down");
    }
    private void Start()
    {
        // The saved value is read in the invariant culture, with "." as on every device.
        rotate_normal = float.Parse(Saving.getData(Saving.Static.player, "rotate"), CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Reads skinData[0], which after UpdatePlayerSkin is the sledge ID, not the animal ID.
    /// </summary>
    public static int SledgeID { get { return skinData[0]; } }

    public static Transform PlayerTransform { get { return playerTransform; } set { playerTransform = value; } }

    /// <summary>
    /// playerAnim is assigned only here, so this must run before any method that plays or blends
    /// animation.
    /// </summary>
    public void UpdatePlayerSkin()
    {
        //Animals
        skinData[0] = intParse.ParseFast(Saving.getData(Saving.Player.skin, "animalID"));
        // The skin index is the single character at position ID in the saved skins string. For
        // example, animalID 2 with animalSkins "0130" gives skin 3, so the string must be longer
        // than the ID.
        skinData[1] = intParse.ParseFast(Saving.getData(Saving.Player.skin, "animalSkins").Substring(skinData[0], 1));
        PlayerSkinUpdate.Instance.UpdateAnimal(skinData[0], skinData[1]);

        //Sledges
        skinData[0] = intParse.ParseFast(Saving.getData(Saving.Player.skin, "sledgeID"));
        skinData[1] = intParse.ParseFast(Saving.getData(Saving.Player.skin, "sledgeSkins").Substring(skinData[0], 1));
        PlayerSkinUpdate.Instance.UpdateSledge(skinData[0], skinData[1]);

        //Sledge Abilities
        PlayerAbil.Instance.PrepareAbility();

        // Looked up after UpdateAnimal has instantiated the new animal under the player.
        playerAnim = GetComponentInChildren<Animator>();
    }

    [SerializeField] ParticleSystem particle_snow;
    [SerializeField] ParticleSystem particle_down;
    [SerializeField] ParticleSystem particle_snow_heavy;
    [SerializeField] ParticleSystem particle_live;
    [SerializeField] ParticleSystem particle_checkpoint;
    [SerializeField] ParticleSystem particle_finish;
    [SerializeField] ParticleSystem particle_gift;
    [SerializeField] ParticleSystem particle_time;
    [SerializeField] ParticleSystem particle_speed;
    [SerializeField] ParticleSystem particle_crystal;
    [SerializeField] ParticleSystem particle_check;

    //Sounds
    [SerializeField] AudioSource snd_move;
    [SerializeField] AudioSource snd_turn;
    [SerializeField] AudioSource snd_ice;
    [SerializeField] AudioSource snd;
    [SerializeField] AudioClip[] sndClips;
    private const float snd_move_max = 0.3f;
    private const float volume_range = 0.025f;

    /// <summary>
    /// snd's volume doubles as the sound-on flag, and pauseSound acts only when it is 1.
    /// </summary>
    public void setSound(bool value)
    {
        if (value)
        {
            snd.volume = 1.0f;
        }
        else
        {
            snd.volume = 0.0f;
        }
    }

    /// <summary>
    /// Pauses or resumes the looping move, turn and ice sources. With sound off (snd.volume 0) it
    /// does nothing.
    /// </summary>
    public void pauseSound(bool value)
    {
        if (snd.volume >= 1.0f)
        {
            if (value)
            {
                snd_move.Pause();
                snd_turn.Pause();
                snd_ice.Pause();
            }
            else
            {
                snd_move.UnPause();
                snd_turn.UnPause();
                snd_ice.UnPause();
            }
        }
    }

    public void PlayerLobby()
    {
        playerAnim.Play("stay");
        DestroyBreakObject();
    }

    /// <summary>
    /// pSledgeBreak is the broken-sledge copy made by PlayerBreak. Destroying it clears the wreck
    /// for the lobby or a new start.
    /// </summary>
    private void DestroyBreakObject()
    {
        if (pSledgeBreak != null)
        {
            Destroy(pSledgeBreak);
        }
    }

    /// <summary>
    /// Uses the same formula as startMove's cup branch: the base speed for the given level plus
    /// speedAdd times the digit at index 2 of the saved cup string. For example, 20 + 2 × 3 = 26.
    /// </summary>
    public void UpdatePlayerSpeed(int value)
    {
        speed_normal = float.Parse(Saving.getData(Saving.Static.player, "speed" + value), CultureInfo.InvariantCulture);
        speed_normal += float.Parse(Saving.getData(Saving.Static.player, "speedAdd"), CultureInfo.InvariantCulture) * float.Parse(Saving.getData("cup").Substring(2, 1), CultureInfo.InvariantCulture);
        speed = speed_normal;
    }

    /// <summary>
    /// The reset block runs only when the body is kinematic, as after Restart or at the end of
    /// playerBreak's slowdown. Speeds, turn rates and velocity are reloaded on every call.
    /// </summary>
    public void startMove()
    {
        if (rb.isKinematic)
        {
            if(isPlayerBreak)
            {
                isPlayerBreak = false;
                DestroyBreakObject();
            }

            // Replaces the drag of 25 set by PlayerBreak or PlayerFinish with the saved static
            // value stored under the key "15".
            rb.drag = float.Parse(Saving.getData(Saving.Static.staticValues, "15"), CultureInfo.InvariantCulture);

            angle_acceleration = angleSpeed;

            BreakTrigger.enabled = true;

            pauseSound(false);

            isPlayerDown = false;
            inAirTime = 0;
            colision_index = 0;
            enterNear_index = 0;
            enterIce_index = 0;
        }

        // Base speed for the current difficulty plus speedAdd times the digit at index 2 of the
        // cup or lvl string. Base 20, speedAdd 2 and digit 3 give 26.
        speed_normal = float.Parse(Saving.getData(Saving.Static.player, "speed" + GameInfo.Difficult), CultureInfo.InvariantCulture);
        if (GameInfo.IsCup)
        {
            speed_normal += float.Parse(Saving.getData(Saving.Static.player, "speedAdd"), CultureInfo.InvariantCulture) * float.Parse(Saving.getData("cup").Substring(2, 1), CultureInfo.InvariantCulture);
        }
        else
        {
            speed_normal += float.Parse(Saving.getData(Saving.Static.player, "speedAdd"), CultureInfo.InvariantCulture) * float.Parse(Saving.getData("lvl").Substring(2, 1), CultureInfo.InvariantCulture);
        }
        speed = speed_normal;
        // Steering stays off until enableRotation runs 3 s later.
        rotate_step = 0;

        // Without PlayerActiv1, ice turning uses the static default. With it, ice turning uses the
        // equipped eq6 value, scaled by PlayerActiv4.MultiPower when that also exists. Air turning
        // below follows the same pattern with PlayerActiv3 and eq8.
        if (PlayerActiv1.Instance == null)
        {
            ice_rotation = float.Parse(Saving.getData(Saving.Static.player, "iceRot"), CultureInfo.InvariantCulture);
        }
        else
        {
            if (PlayerActiv4.Instance != null) { ice_rotation = float.Parse(Saving.getData(Saving.Player.equipValues, "eq6"), CultureInfo.InvariantCulture) * PlayerActiv4.Instance.MultiPower; }
            else { ice_rotation = float.Parse(Saving.getData(Saving.Player.equipValues, "eq6"), CultureInfo.InvariantCulture); }
        }
        if (PlayerActiv3.Instance == null)
        {
            air_rotation = float.Parse(Saving.getData(Saving.Static.player, "airRot"), CultureInfo.InvariantCulture);
        }
        else
        {
            if (PlayerActiv4.Instance != null) { air_rotation = float.Parse(Saving.getData(Saving.Player.equipValues, "eq8"), CultureInfo.InvariantCulture) * PlayerActiv4.Instance.MultiPower; }
            else { air_rotation = float.Parse(Saving.getData(Saving.Player.equipValues, "eq8"), CultureInfo.InvariantCulture); }
        }

        acceleration_time = float.Parse(Saving.getData(Saving.Static.player, "accel"), CultureInfo.InvariantCulture);

        if (PlayerActiv2.Instance != null) { PlayerActiv2.Instance.enabled = true; }

        // Cancelling first stops a delay still pending from an earlier start from turning steering
        // on early.
        CancelInvoke("enableRotation");
        Invoke("enableRotation", 3.0f);
        // Velocity and the smoothed acceleration restart from zero. Setting enabled resumes the
        // Update and FixedUpdate that Restart switched off, and the body becomes dynamic last.
        rb.velocity = new Vector3(0, 0, 0);
        acceleration_current = 0;
        enabled = true;
        rb.isKinematic = false;

        playerAnim.Play("anim");
    }

    private void enableRotation()
    {
        rotate_step = rotate_normal;
    }

    /// <summary>
    /// Overlaps with other triggers return early. Any solid collider that reaches a trigger here
    /// costs a life through FullBreak.
    /// </summary>
    private void OnTriggerEnter(Collider col)
    {
        if (col.isTrigger) { return; }
        FullBreak();
    }

    private void FullBreak()
    {
        // BreakTrigger is switched off here and turned on again only by startMove.
        BreakTrigger.enabled = false;
        LivesManager.BreakLive();
        IngameFlow.Instance.PlayerBreak();
    }

    private Collider tempColl;

    private void OnCollisionEnter(Collision col)
    {

        if (!isPlayerBreak)
        {
            // Roll is wrapped to -180..180, so an eulerAngles.z of 310 becomes -50, which is
            // beyond ±40 and breaks the player.
            col_angle = WrapAngle(playerTransform.rotation.eulerAngles.z);
            if (col_angle < -40.0f || col_angle > 40.0f)
            {
                FullBreak();
            }
        }

        // Counted before the tag checks, so every contact, tagged or not, marks the player as
        // grounded.
        colision_index++;

        // Landing restores slope acceleration and cancels any pending switch to air steering.
        angle_acceleration = angleSpeed;

        if (IsInvoking(sAirRotation)) { CancelInvoke(sAirRotation); }

        // While the start delay is pending, steering stays off until it ends.
        if (!IsInvoking("enableRotation")) { enableRotation(); }

        //play sound
        if (snd_move.volume < snd_move_max)
        {
            snd_move.volume = snd_move_max;
        }


        // particle_snow is stopped by UpdateUpDown after 0.2 s in the air and restarts here.
        if (!particle_snow.isEmitting)
        {
            particle_snow.Play();
            // The landing clip plays at volume inAirTime × 1.25, so 0.4 s in the air gives 0.5.
            // Flights of 1 s or more add their whole seconds to FlyCount, so 2.7 s adds 2.
            if (inAirTime > 0.15f)
            {
                snd.PlayOneShot(sndClips[0], inAirTime * 1.25f);
                particle_down.Play();
                if (inAirTime >= 1.0f) { PlayerStat.FlyCount += (int)inAirTime; }
            }
        }

        tempColl = col.collider;
        // Untagged colliders count only as ground contact. Of the checks below, only the first
        // matching tag runs.
        if (tempColl.CompareTag(sUntagged)) { return; }

        if (tempColl.CompareTag(sGroundNear))
        {
            enterNear_index++;
            particle_snow_heavy.Play();
            return;
        }
        if (tempColl.CompareTag(sGroundIce))
        {
            enterIce_index++;
            // Set after the enableRotation call above, so on ice the ice rate wins.
            rotate_step = ice_rotation;
            return;
        }
        if (tempColl.CompareTag(sGroundWarn))
        {
            // Warning ground triggers IngameFlow's reaction only while the player is not already
            // broken.
            if (!isPlayerBreak) { IngameFlow.Instance.PlayerBreakAction(); }
            return;
        }
    }

    /// <summary>
    /// Lowers the contact count, never below zero. When the count reaches zero the player is
    /// airborne: slope acceleration stops, and air steering starts after 0.1 s unless a new contact
    /// cancels it.
    /// </summary>
    private void OnCollisionExit(Collision col)
    {
        if (colision_index > 0)
            colision_index--;

        if (colision_index == 0)
        {
            angle_acceleration = 0;
            Invoke(sAirRotation, 0.1f);
        }

        // Every exit restarts the fall accumulators and the air time, even when other contacts
        // remain.
        down_rotate = 3f;
        down_speed = 10f;

        inAirTime = 0;

        tempColl = col.collider;
        if (tempColl.CompareTag(sUntagged)) { return; }

        if (tempColl.CompareTag(sGroundNear))
        {
            enterNear_index--;
            // Heavy snow stops emitting, and normal steering returns, only when the last touched
            // piece of that kind is left.
            if (enterNear_index <= 0)
            {
                particle_snow_heavy.Stop(true, ParticleSystemStopBehavior.StopEmitting);
            }
            return;
        }
        if (tempColl.CompareTag(sGroundIce))
        {
            enterIce_index--;
            if (enterIce_index <= 0)
            {
                enableRotation();
            }
            return;
        }
    }

    private void airRotation()
    {
        rotate_step = air_rotation;
    }

    private static float ice_rotation;
    private static float air_rotation;

    private GameObject pSledgeBreak;

    //Player is going down
    private bool isPlayerDown;

    /// <summary>
    /// The flag lets UpdateUpDown lower the up_down blend after landing. It is set on every
    /// airborne frame and by setBreak, and cleared when the blend reaches 0.
    /// </summary>
    public void setPlayerDown()
    {
        if (!isPlayerDown)
            isPlayerDown = true;
    }

    //Функция вызова вспышки от свободного падения
    public void setBreak()
    {
        CameraManager.Instance.ShowMessage(CameraManager.ans_type.Skill_break);
        impulseBreak.GenerateImpulse();
        setPlayerDown();
    }
    //Функция вызова вспышки, взрыва малый
    public void Impulse()
    {
        impulseExp.GenerateImpulse();
    }

    public void PlayerBreak()
    {
        // Resetting speed to speed_normal gives playerBreak a known starting value for its
        // slowdown of 3 per step.
        speed = speed_normal;
        isPlayerBreak = true;

        BreakTrigger.enabled = false;

        snd.PlayOneShot(sndClips[1]);

        particle_down.Play();

        if (PlayerActiv2.Instance != null) { PlayerActiv2.Instance.enabled = false; }

        PlayerSkinUpdate.Instance.HideSledge();

        rb.drag = 25;
        angle_acceleration = 0;

        // Normalized time 0 restarts the break state from its beginning.
        playerAnim.Play("break", -1, 0);

        // The broken prefab is chosen by skinData, which holds the sledge ID and skin. Its rigid
        // bodies are then pushed apart with force 100 within radius 2 of the player.
        pSledgeBreak = Instantiate(PlayerSkin.Instance.playerSkinBreak[skinData[0]].skin[skinData[1]], gameObject.transform);
        PlayerSkinUpdate.Instance.InsertBreakEquipItems(pSledgeBreak.transform);
        Rigidbody[] tempObj = pSledgeBreak.GetComponentsInChildren<Rigidbody>();
        for (int i = 0; i < tempObj.Length; i++)
        {
            tempObj[i].AddExplosionForce(100.0f, playerTransform.position, 2.0f);
        }
    }

    /// <summary>
    /// Starts the same slowdown as PlayerBreak but without effects. Speed is not reset, so
    /// playerBreak counts down from the current speed.
    /// </summary>
    public void PlayerFinish()
    {
        isPlayerBreak = true;
        rb.drag = 25;
        angle_acceleration = 0;
    }

    /// <summary>
    /// Hides both models. If the body is moving, it zeroes speed, makes the body kinematic and
    /// disables the component so Update and FixedUpdate stop. That kinematic state is what makes
    /// the next startMove run its reset block.
    /// </summary>
    public void Restart()
    {
        PlayerSkinUpdate.Instance.HideSledge();
        PlayerSkinUpdate.Instance.HideAnimal();

        if (!rb.isKinematic)
        {
            speed = 0;
            rb.isKinematic = true;
            enabled = false;
        }
    }

    public void PlayParticleCheckpoint()
    {
        particle_checkpoint.Play();
    }
    public void PlayParticleFinish()
    {
        particle_finish.Play();
    }
    public void PlayParticleGift()
    {
        particle_gift.Play();
    }
    public void PlayParticleTime()
    {
        particle_time.Play();
    }
    public void PlayParticleSpeed()
    {
        particle_speed.Play();
    }
    public void PlayParticleCrystal()
    {
        particle_crystal.Play();
    }
    public void PlayParticleCheck()
    {
        particle_check.Play();
    }

    private void Update()
    {
        UpdateTurn();
        UpdateUpDown();
    }

    //Appliing Updating Turning Animation
    private void UpdateTurn()
    {
        if (ControlManager.isLeftPressed)
        {
            current_AnimTurn -= velocityTurn;
            if (current_AnimTurn < -1.0f)//Left
            {
                current_AnimTurn = -1.0f;
                return;
            }
        }
        if (ControlManager.isRightPressed)
        {
            current_AnimTurn += velocityTurn;
            if (current_AnimTurn > 1.0f)//Right
            {
                current_AnimTurn = 1.0f;
                return;
            }
        }
        if (!ControlManager.isLeftPressed && !ControlManager.isRightPressed)
        {
            // With no key held the blend eases back toward 0. From 0.5 it goes to 0.3, then 0.1,
            // then snaps to 0 because it is inside ±0.2.
            if (current_AnimTurn < -velocityTurn)
            {
                current_AnimTurn += velocityTurn;
            }
            else
            {
                if (current_AnimTurn > velocityTurn)
                {
                    current_AnimTurn -= velocityTurn;
                }
                else//Case when current_AnimTurn > -velocityTurn and current_AnimTurn < velocityTurn
                {
                    current_AnimTurn = 0f;
                }
            }
        }
        playerAnim.SetFloat(animTurnHash, current_AnimTurn);
    }

    //Applying Updating Up/Down Animation
    bool isUp;
    /// <summary>
    /// While airborne, air time builds up; after 0.2 s the up_down blend rises by 0.075 per frame
    /// up to 1 and both snow effects stop. Once grounded with the player marked down, the blend
    /// falls by 0.075 per frame and snaps to 0 below 0.075, clearing isPlayerDown.
    /// </summary>
    private void UpdateUpDown()
    {
        if (colision_index == 0)
        {
            inAirTime += Time.deltaTime;
            setPlayerDown();
            if (inAirTime > 0.2f)
            {
                current_AnimUpDown += velocityUpDown;
                if (current_AnimUpDown > 1.0f)//Up
                {
                    current_AnimUpDown = 1.0f;
                }
                else
                {
                    playerAnim.SetFloat(animUpDownHash, current_AnimUpDown);
                    if (particle_snow.isPlaying)
                    {
                        particle_snow.Stop(true, ParticleSystemStopBehavior.StopEmitting);
                    }
                    if (particle_snow_heavy.isPlaying)
                    {
                        particle_snow_heavy.Stop(true, ParticleSystemStopBehavior.StopEmitting);
                    }
                }
            }
        }
        else
        {
            if (isPlayerDown)
            {
                current_AnimUpDown -= velocityUpDown;
                if (current_AnimUpDown < velocityUpDown)
                {
                    current_AnimUpDown = 0.0f;
                    isPlayerDown = false;
                }
                playerAnim.SetFloat(animUpDownHash, current_AnimUpDown);
            }
        }
    }

    private void FixedUpdate()
    {
        playerMove();
        playerControl();
        playerGravity();

        // The break slowdown runs after the movement forces, and only while isPlayerBreak is set.
        if (isPlayerBreak) { playerBreak(); }
    }

    private void playerBreak()
    {
        // Speed drops by 3 each physics step. From 20 it reaches -1 after 7 steps; on the next
        // step the body turns kinematic and the looping sounds pause. The isKinematic check makes
        // that happen once.
        if (speed > 0) { speed -= 3; } else
        {
            if (!rb.isKinematic)
            {
                speed = 0;
                rb.isKinematic = true;
                pauseSound(true);
            }
        }
    }

    private void playerMove()
    {
        // Target acceleration is speed plus the wrapped pitch times angle_acceleration. Speed 20
        // with pitch 10° and factor 8 gives 100, while pitch -5° gives -20.
        acceleration_goal = speed + WrapAngle(playerTransform.localEulerAngles.x) * angle_acceleration;
        acceleration_current = Mathf.SmoothDamp(acceleration_current, acceleration_goal, ref acceleration_previous, acceleration_time);
        // The engine sound's pitch follows the smoothed acceleration at 1/150 and is floored at
        // 0.7, so a value of 75 would give 0.5, raised to 0.7.
        snd_move.pitch = acceleration_current / 150f;
        if (snd_move.pitch < 0.7f) { snd_move.pitch = 0.7f; }

        movement = new Vector3(0, 0, acceleration_current);
        rb.AddRelativeForce(movement, ForceMode.Acceleration);
    }

    /// <summary>
    /// Left and right torques about local y are equal and opposite. Holding both keys therefore
    /// cancels out and, like holding neither, centres the camera and fades the turn sound by 0.025
    /// per step. The turn sound rises only while touching ground.
    /// </summary>
    private void playerControl()
    {
        if (ControlManager.isLeftPressed)
        {
            rb.AddRelativeTorque(new Vector3(0.0f, -rotate_step, 0.0f), ForceMode.Acceleration);
            CameraManager.Instance.cameraRotation(CameraManager.cam_rotation.left);
            if (snd_turn.volume < 1.0f && colision_index != 0)
            {
                snd_turn.volume += volume_range;
            }
        }
        if (ControlManager.isRightPressed)
        {
            rb.AddRelativeTorque(new Vector3(0.0f, rotate_step, 0.0f), ForceMode.Acceleration);
            CameraManager.Instance.cameraRotation(CameraManager.cam_rotation.right);
            if (snd_turn.volume < 1.0f && colision_index != 0)
            {
                snd_turn.volume += volume_range;
            }
        }

        if ((ControlManager.isLeftPressed && ControlManager.isRightPressed) || !ControlManager.isLeftPressed && !ControlManager.isRightPressed)
        {
            CameraManager.Instance.cameraRotation(CameraManager.cam_rotation.middle);
            if (snd_turn.volume > 0.0f)
            {
                snd_turn.volume -= volume_range;
            }
        }
    }

    private void playerGravity()
    {
        // With no contacts, the move, turn and ice sounds fade by 0.025 per step while the
        // downward force and the x-axis torque grow. From the exit values 10 and 3, after 4 steps
        // down_speed is 30 and down_rotate is 5.
        if (colision_index == 0)
        {
            snd_move.volume -= volume_range;
            snd_turn.volume -= volume_range;
            snd_ice.volume -= volume_range;
            down_rotate += 0.5f;
            down_speed += 5f;
            rb.AddRelativeTorque(new Vector3(down_rotate, 0.0f, 0.0f), ForceMode.Acceleration);
            rb.AddForce(new Vector3(0, -down_speed, 0), ForceMode.Acceleration);
        }
    }

    /// <summary>
    /// Maps the 0..360 angles Unity returns into -180..180: 350 gives -10 and 40 stays 40.
    /// </summary>
    private static float WrapAngle(float angle)
    {
        angle %= 360;
        if (angle > 180)
            return angle - 360;

        return angle;
    }
}

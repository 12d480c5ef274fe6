using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Plays the game's sound effects from its clip tables: interface and pick-up sounds on one
/// source, sounds that happen at a place on a few sources moved there in turn. Sound off (settings
/// "snd" other than "1") keeps its own sources silent and mutes every SoundObject, including those
/// a newly loaded scene brings; music is left alone.
/// </summary>
public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Interface sounds by name; Button is the plain tap, the same as PlayUI(0).
    /// </summary>
    public enum UI { Button }

    /// <summary>
    /// Indexes clips_break; the order is kept by the scenes that store it.
    /// </summary>
    public enum breakID { crystal, trap }

    public static AudioManager Instance { get; private set; }

    /// <summary>
    /// The prefab that moving objects instantiate under themselves for their own looping sound: a
    /// disabled 3-D AudioSource with a SoundObject beside it.
    /// </summary>
    public GameObject AudioObject;

    [SerializeField] private AudioSource snd_ui;
    [SerializeField] private AudioSource[] snd_places;

    /// <summary>
    /// ui: 0 tap, 1 back or off, 2 confirm or on. buy: 0 prize, 1 equip, 2 refused, 7 new skin,
    /// 8 unequip. equip: 0 jump, 1 rocket, 2-3 shock wave, 4 magnet. generic: 0 time out, 1 goal
    /// done, 2 last seconds. item: 0-2 gift, 3-5 speed, 6-8 time, 9-11 gate, 12 checkpoint,
    /// 13 bomb, 14 energy. specific: 0-1 ice trap, 2 car horn.
    /// </summary>
    [SerializeField] private AudioClip[] clips_ui, clips_buy, clips_equip, clips_generic, clips_item;
    [SerializeField] private AudioClip[] clips_nature, clips_specific, clips_voice, clips_break;

    private bool isSound;
    private int place;

    private void Awake()
    {
        Instance = this;
        isSound = Saving.getData(Saving.Player.settings, "snd") == "1";
        SceneManager.sceneLoaded += SceneLoaded;
    }

    public void PlayUI(int id)
    {
        Play(clips_ui[id]);
    }

    public void PlayUI(UI id)
    {
        PlayUI((int)id);
    }

    public void PlayBuySound(int id)
    {
        Play(clips_buy[id]);
    }

    public void PlayEquipSound(int id)
    {
        Play(clips_equip[id]);
    }

    public void PlayGenericSound(int id)
    {
        Play(clips_generic[id]);
    }

    public void PlayItemSound(int id)
    {
        Play(clips_item[id]);
    }

    public void PlayNatureSound(int id, Transform at)
    {
        PlayAt(clips_nature[id], at);
    }

    public void PlaySpecificSound(int id, Transform at)
    {
        PlayAt(clips_specific[id], at);
    }

    public void PlayVoiceSound(Transform at)
    {
        PlayAt(clips_voice[Random.Range(0, clips_voice.Length)], at);
    }

    public void PlayBreakSound(breakID id, Transform at)
    {
        PlayAt(clips_break[(int)id], at);
    }

    private void Play(AudioClip clip)
    {
        if (isSound)
        {
            snd_ui.PlayOneShot(clip);
        }
    }

    /// <summary>
    /// Takes the places' sources in turn, so a new sound cuts the oldest one.
    /// </summary>
    private void PlayAt(AudioClip clip, Transform at)
    {
        if (isSound)
        {
            AudioSource snd = snd_places[place];
            place = (place + 1) % snd_places.Length;
            snd.transform.position = at.position;
            snd.clip = clip;
            snd.Play();
        }
    }

    public void setSound(bool on)
    {
        isSound = on;
        foreach (SoundObject sound in FindObjectsOfType(typeof(SoundObject)))
        {
            sound.setSound(on);
        }
    }

    private void SceneLoaded(Scene scene, LoadSceneMode mode)
    {
        StartCoroutine(UpdateSound());
    }

    /// <summary>
    /// Waits one frame, so the sounds the new scene's objects make in Start are there too, and
    /// then sets the scene's sounds and the player's to the current setting.
    /// </summary>
    private IEnumerator UpdateSound()
    {
        yield return null;
        setSound(isSound);
        if (PlayerFlow.Instance != null)
        {
            PlayerFlow.Instance.setSound(isSound);
        }
    }
}

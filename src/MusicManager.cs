using UnityEngine;

/// <summary>
/// Plays one music track at a time on its own source: 0 the menu, 1 the game, and the training
/// track. While music is off (settings "msc" other than "1") nothing plays; switching it on plays
/// the current track again.
/// </summary>
public class MusicManager : MonoBehaviour
{
    public static MusicManager Instance { get; private set; }

    [SerializeField] private AudioSource snd_music;
    /// <summary>
    /// Indexed by the id ChangeMusic gets: 0 menu, 1 game.
    /// </summary>
    [SerializeField] private AudioClip[] clips;
    [SerializeField] private AudioClip clip_train;

    private bool isMusic;

    private void Awake()
    {
        Instance = this;
        isMusic = Saving.getData(Saving.Player.settings, "msc") == "1";
    }

    public void ChangeMusic(int id)
    {
        PlayMusic(clips[id]);
    }

    public void PlayTrainMusic()
    {
        PlayMusic(clip_train);
    }

    /// <summary>
    /// A track that is already playing goes on without restarting.
    /// </summary>
    private void PlayMusic(AudioClip clip)
    {
        if (snd_music.clip == clip && snd_music.isPlaying)
        {
            return;
        }

        snd_music.clip = clip;
        if (isMusic)
        {
            snd_music.Play();
        }
    }

    public void setMusic(bool on)
    {
        isMusic = on;
        if (on)
        {
            if (!snd_music.isPlaying)
            {
                snd_music.Play();
            }
        }
        else
        {
            snd_music.Stop();
        }
    }
}

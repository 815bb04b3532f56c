using UnityEngine;
using System.Collections;

/// <summary>
/// Plays the game's sound effects and its music. The scene-wide instance is created on first use
/// and survives level loads. Effects are the clips "Audio/&lt;SoundFX&gt;" at the sound volume; music
/// plays looped at the music volume and follows its changes.
/// </summary>
public class AudioSystem : MonoBehaviour
{
    public enum SoundFX
    {
        ammoReload,
        chest2,
        craft,
        guiButtonClick,
        guiClick,
        guiGold,
        guiLevelup,
        guiQuestFailed,
        guiQuestFullfilled,
        guiQuestNew,
        guiQuestUpdate,
        guiShowcase,
        guiTooltip,
        heal,
        itemDrop,
        powerup,
        walk,
        weaponDrop
    }

    private static AudioSystem instance = null;

    private AudioSource music;

    public static AudioSystem Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject("AudioSystem");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<AudioSystem>();
            }
            return instance;
        }
    }

    void Awake()
    {
        instance = this;
        music = gameObject.AddComponent<AudioSource>();
        music.playOnAwake = false;
        music.loop = true;
        music.volume = Settings.musicVolume;
        Settings.musicVolumeChanged += OnMusicVolume;
    }

    void OnDestroy()
    {
        Settings.musicVolumeChanged -= OnMusicVolume;
        if (instance == this)
        {
            instance = null;
        }
    }

    void OnMusicVolume(float volume)
    {
        music.volume = volume;
    }

    /// <summary>
    /// Plays one effect on a source of its own and removes the source when the clip is over.
    /// </summary>
    public IEnumerator PlayEffect(SoundFX fx)
    {
        AudioClip clip = Resources.Load<AudioClip>("Audio/" + fx);
        if (clip == null)
        {
            yield break;
        }
        AudioSource source = gameObject.AddComponent<AudioSource>();
        source.playOnAwake = false;
        source.clip = clip;
        source.volume = Settings.soundVolume;
        source.Play();
        while (source.isPlaying)
        {
            yield return null;
        }
        Destroy(source);
    }

    /// <summary>
    /// Switches the music to the clip; the clip already playing goes on unless restart is set.
    /// </summary>
    public void PlayMusic(AudioClip clip, bool restart)
    {
        if (clip == null)
        {
            return;
        }
        if (music.clip == clip && music.isPlaying && !restart)
        {
            return;
        }
        music.Stop();
        music.clip = clip;
        music.volume = Settings.musicVolume;
        music.Play();
    }
}

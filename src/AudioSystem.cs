using UnityEngine;
using System.Collections;

/// <summary>
/// Plays the game's sound effects and its music. The scene-wide instance is created on first use
/// and survives level loads. Effects are the clips "Audio/&lt;SoundFX&gt;", each on an object of its own
/// whose AudioEffectsAdjustVolume sets the sound volume; music plays looped, scaled by SoundVolume.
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
        gameObject.AddComponent<SoundVolume>().isMusic = true;
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// Plays one effect on an object of its own and removes the object when the clip is over.
    /// </summary>
    public IEnumerator PlayEffect(SoundFX fx)
    {
        AudioClip clip = Resources.Load<AudioClip>("Audio/" + fx);
        if (clip == null)
        {
            yield break;
        }
        GameObject effect = new GameObject(fx.ToString());
        effect.transform.parent = transform;
        AudioSource source = effect.AddComponent<AudioSource>();
        source.playOnAwake = false;
        source.clip = clip;
        effect.AddComponent<AudioEffectsAdjustVolume>();
        source.Play();
        while (source.isPlaying)
        {
            yield return null;
        }
        Destroy(effect);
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
        music.Play();
    }
}

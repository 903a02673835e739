/*
 * Plays game audio through one persistent singleton component that holds two music layers, a
 * separate effect layer and a growing pool of sources for one-shot sounds. The static entry points
 * reach the component through GetInstance, which builds it on first use; Awake creates the fixed
 * sources and a listener before the call continues. Music and sound requests flow into play. It
 * loads the clip through getClip and refuses any name already started within the three-frame
 * window that Update clears. Volumes stored by UpdateAudioVolume are applied as sounds start, and
 * the fade-out coroutines scale down from them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioController : MonoBehaviour
{
    private AudioSource bgmAudioSource1;
    private AudioSource bgmAudioSource2;
    private AudioSource bgmEffectAudioSource;
    /// <summary>
    /// Pool for one-shot sounds. It grows in getAudioSource and never shrinks, and
    /// UpdateAudioVolume, Pause and Resume walk all of it.
    /// </summary>
    private List<AudioSource> audioSourceList;
    /// <summary>
    /// Cache of non-music clips by resource path. Only successful loads are stored, so a missing
    /// path is loaded again on each request.
    /// </summary>
    private Dictionary<string, AudioClip> AudioDict;
    /// <summary>
    /// Names started since the last clear. play refuses any name in this list, and Update replaces
    /// it every third frame, so repeated requests within that window sound once.
    /// </summary>
    private List<string> audioNameList;
    /// <summary>
    /// Frame counter for that clear: it runs 1, 2, 3 and goes back to 0 on the third frame.
    /// </summary>
    private int resetName;
    private float BGMVolume;
    private float sfxVolume;
    private static AudioController mInstance;
    /// <summary>
    /// Track claimed by each music layer and by the effect layer. The play methods return early on
    /// a matching name, and the stop methods reset it to empty so the same track can start again.
    /// </summary>
    private string playingBgmName1 = string.Empty;
    private string playingBgmName2 = string.Empty;
    private string playingBgmEffectName = string.Empty;

    /// <summary>The music layers PlayBGM's index picks (0: the first source, the menu's music).</summary>
    public static class Layer
    {
        public const int MenuMusic = 0;
    }

    public static AudioController GetInstance()
    {
        // AddComponent runs Awake at once, so the instance returned below already has its sources
        // and collections.
        if (mInstance == null)
        {
            mInstance = new GameObject("AudioController").AddComponent<AudioController>();
        }
        return mInstance;
    }

    private void Awake()
    {
        // Registers itself even when placed in a scene, so GetInstance then returns this object
        // instead of building a new one.
        mInstance = this;
        DontDestroyOnLoad(gameObject);
        AudioDict = new Dictionary<string, AudioClip>();
        audioSourceList = new List<AudioSource>();
        bgmAudioSource1 = gameObject.AddComponent<AudioSource>();
        bgmAudioSource2 = gameObject.AddComponent<AudioSource>();
        bgmEffectAudioSource = gameObject.AddComponent<AudioSource>();
        audioNameList = new List<string>();
        gameObject.AddComponent<AudioListener>();
    }

    private void Update()
    {
        resetName++;
        if (resetName % 3 == 0)
        {
            resetName = 0;
            audioNameList = new List<string>();
        }
    }

    /// <summary>
    /// Stores both levels for later sounds and applies them at once to both music layers and every
    /// pooled source. The effect layer takes sfxVolume when its next track starts.
    /// </summary>
    public void UpdateAudioVolume(float bgm, float sfx)
    {
        BGMVolume = bgm;
        sfxVolume = sfx;
        bgmAudioSource1.volume = bgm;
        bgmAudioSource2.volume = bgm;
        foreach (AudioSource source in audioSourceList)
        {
            source.volume = sfx;
        }
    }

    /// <summary>
    /// Pause and Resume cover both music layers and the pool, and leave the effect layer as it is.
    /// </summary>
    public static void Pause()
    {
        GetInstance().bgmAudioSource1.Pause();
        GetInstance().bgmAudioSource2.Pause();
        foreach (AudioSource source in GetInstance().audioSourceList)
        {
            source.Pause();
        }
    }

    public static void Resume()
    {
        GetInstance().bgmAudioSource1.UnPause();
        GetInstance().bgmAudioSource2.UnPause();
        foreach (AudioSource source in GetInstance().audioSourceList)
        {
            source.UnPause();
        }
    }

    /// <summary>
    /// Starts a track on the effect layer. An empty name or the name already claimed is ignored,
    /// and any running fade on this layer is stopped first so it cannot lower or stop the new
    /// track.
    /// </summary>
    public static void PlayBGMEffect(string name, bool loop = true, float delay = 0)
    {
        if (name.CompareTo(string.Empty) == 0)
        {
            return;
        }
        if (GetInstance().playingBgmEffectName.CompareTo(name) == 0)
        {
            return;
        }
        GetInstance().StopCoroutine("FadeOutBGMEffect");
        GetInstance().bgmEffectAudioSource.Stop();
        GetInstance().playingBgmEffectName = name;
        GetInstance().bgmEffectAudioSource.volume = GetInstance().sfxVolume;
        GetInstance().play(name, GetInstance().bgmEffectAudioSource, loop, delay, true);
    }

    public static void PlayBGM(BgmId bgmId, bool loop = true, float delay = 0, int index = 0)
    {
        // Ids with no mapping in GetBgmStringDefine give an empty path, which the string overload
        // ignores.
        if (bgmId != BgmId.NONE)
        {
            PlayBGM(GetBgmStringDefine(bgmId), loop, delay, index);
        }
    }

    public static void PlayBGM(StageInfo stageInfo, bool bossWave = false, bool loop = true, float delay = 0, int index = 0)
    {
        // Chooses the battle track from the stage's world type and the boss flag. Every branch
        // plays on the first layer, looping, with no delay, whatever loop, delay and index are
        // passed.
        World.WorldType worldType = UIWorldData.Get(stageInfo.worldID).worldType;
        if (!bossWave)
        {
            if (worldType == World.WorldType.PERIOD)
            {
                PlayBGM("Sounds/SFX Master/ogg/Music/Heroes Flick_COOP Normal Battle Mastered_LOOP_V02", true, 0f, 0);
            }
            else if (worldType == World.WorldType.HUNTING)
            {
                PlayBGM("Sounds/SFX Master/ogg/Music/Heroes Flick_Authority_Mastered_LOOP_V02", true, 0f, 0);
            }
            else if (worldType == World.WorldType.GAME)
            {
                PlayBGM("Sounds/SFX Master/ogg/Music/Heroes Flick_Silent V01_Mastered_LOOP_V02", true, 0f, 0);
            }
            else if (worldType == World.WorldType.TUTORIAL)
            {
                PlayBGM("Sounds/SFX Master/ogg/Music/Heroes Flick_COOP Normal Battle Mastered_LOOP_V02", true, 0f, 0);
            }
            else if (worldType == World.WorldType.NORMAL && stageInfo.stageID / 1000000 == 6)
            {
                PlayBGM("Sounds/SFX Master/ogg/Music/Heroes Flick_Mysterious Mastered_LOOP_V02", true, 0f, 0);
            }
            else
            {
                PlayBGM("Sounds/SFX Master/ogg/Music/Heroes Flick Battle Music", true, 0f, 0);
            }
        }
        else if (worldType == World.WorldType.PERIOD)
        {
            PlayBGM("Sounds/SFX Master/ogg/Music/Heroes Flick_COOP Boss Battle Mastered_LOOP_V02", true, 0f, 0);
        }
        else if (worldType == World.WorldType.GAME)
        {
            PlayBGM("Sounds/SFX Master/ogg/Music/Heroes Flick_Silent V01_Mastered_LOOP_V02", true, 0f, 0);
        }
        else if (worldType == World.WorldType.TUTORIAL)
        {
            PlayBGM("Sounds/SFX Master/ogg/Music/Heroes Flick_COOP Normal Battle Mastered_LOOP_V02", true, 0f, 0);
        }
        else if (worldType == World.WorldType.NORMAL && stageInfo.stageID / 1000000 == 6)
        {
            PlayBGM("Sounds/SFX Master/ogg/Music/Heroes Flick_COOP Boss Battle Mastered_LOOP_V02", true, 0f, 0);
        }
        else
        {
            PlayBGM("Sounds/SFX Master/ogg/Music/Heroes Flick Boss Battle Music", true, 0f, 0);
        }
    }

    public static void PlayBGM(string name, bool loop = true, float delay = 0, int index = 0)
    {
        if (name.CompareTo(string.Empty) == 0)
        {
            return;
        }
        // Index 0 drives the first source; any other index, negative included, drives the second.
        if (index == 0)
        {
            if (GetInstance().playingBgmName1.CompareTo(name) == 0)
            {
                return;
            }
            // StopCoroutine by name matches the string-started fade in StopBGM, so a fade still
            // running cannot keep lowering the new track or stop it at its end. The volume is then
            // restored because a fade may have left it low.
            GetInstance().StopCoroutine("FadeOutBGM1");
            GetInstance().bgmAudioSource1.Stop();
            // The name is recorded before play runs. Even if the clip fails to load or falls
            // inside the three-frame window, a repeat request with this name returns early until
            // StopBGM clears it.
            GetInstance().playingBgmName1 = name;
            GetInstance().bgmAudioSource1.volume = GetInstance().BGMVolume;
            GetInstance().play(name, GetInstance().bgmAudioSource1, loop, delay, true);
        }
        else
        {
            if (GetInstance().playingBgmName2.CompareTo(name) == 0)
            {
                return;
            }
            GetInstance().StopCoroutine("FadeOutBGM2");
            GetInstance().bgmAudioSource2.volume = GetInstance().BGMVolume;
            GetInstance().playingBgmName2 = name;
            GetInstance().bgmAudioSource2.volume = GetInstance().BGMVolume;
            GetInstance().play(name, GetInstance().bgmAudioSource2, loop, delay, true);
        }
    }

    /// <summary>
    /// Restarts a one-shot. Every pooled source playing a clip with the same asset name is stopped,
    /// then the sound plays on a free source.
    /// </summary>
    public static void OverridePlay(string name)
    {
        if (name.CompareTo(string.Empty) == 0)
        {
            return;
        }
        AudioClip clip = GetInstance().getClip(name, false);
        if (clip == null)
        {
            return;
        }
        foreach (AudioSource source in GetInstance().audioSourceList)
        {
            // Matching is by clip asset name, not by resource path.
            if (source.clip != null && clip.name == source.clip.name && source.isPlaying)
            {
                source.Stop();
            }
        }
        AudioSource freeSource = GetInstance().getAudioSource();
        freeSource.volume = GetInstance().sfxVolume;
        GetInstance().play(name, freeSource, false, 0f, false);
    }

    public static void Play(string name, float delay = 0, bool checkPlaying = false)
    {
        if (name.CompareTo(string.Empty) == 0)
        {
            return;
        }
        // With checkPlaying set, the sound is skipped while any pooled source is already playing
        // the same clip.
        if (checkPlaying)
        {
            AudioClip clip = GetInstance().getClip(name, false);
            if (clip == null)
            {
                return;
            }
            foreach (AudioSource source in GetInstance().audioSourceList)
            {
                if (source.clip != null && clip.name == source.clip.name && source.isPlaying)
                {
                    return;
                }
            }
        }
        AudioSource freeSource = GetInstance().getAudioSource();
        freeSource.volume = GetInstance().sfxVolume;
        GetInstance().play(name, freeSource, false, delay, false);
    }

    private void play(string name, AudioSource audioSource, bool loop, float delay, bool isBGM)
    {
        AudioClip clip = GetInstance().getClip(name, isBGM);
        // A clip that fails to load, or a name started within the current three-frame window, is
        // dropped silently.
        if (clip == null || audioNameList.Contains(name))
        {
            return;
        }
        audioNameList.Add(name);
        audioSource.clip = clip;
        audioSource.loop = loop;
        // PlayDelayed waits delay seconds; a zero or negative delay plays at once.
        if (delay > 0f)
        {
            audioSource.PlayDelayed(delay);
        }
        else
        {
            audioSource.Play();
        }
    }

    public AudioClip getClip(string name, bool isBGM)
    {
        AudioClip clip = null;
        // Sound effects are cached in AudioDict. Music is loaded through Resources.Load on each
        // call and never stored.
        if (!isBGM)
        {
            if (!AudioDict.ContainsKey(name))
            {
                clip = Resources.Load<AudioClip>(name);
                if (clip != null)
                {
                    AudioDict.Add(name, clip);
                }
            }
            else
            {
                clip = AudioDict[name];
            }
            return clip;
        }
        return Resources.Load<AudioClip>(name);
    }

    private AudioSource getAudioSource()
    {
        AudioSource freeSource = null;
        // There is no break, so the last idle source in the list wins. If every source is busy, a
        // new one is added to the pool.
        foreach (AudioSource source in audioSourceList)
        {
            if (!source.isPlaying)
            {
                freeSource = source;
            }
        }
        if (freeSource == null)
        {
            freeSource = gameObject.AddComponent<AudioSource>();
            // playOnAwake is off so a new source stays silent until play assigns a clip.
            freeSource.playOnAwake = false;
            audioSourceList.Add(freeSource);
        }
        return freeSource;
    }

    public static void StopSound(string name)
    {
        AudioClip clip = GetInstance().getClip(name, false);
        if (clip == null)
        {
            return;
        }
        // Stops only the first pooled source whose clip has that name, whether or not it is still
        // playing, and leaves any other copies running.
        foreach (AudioSource source in GetInstance().audioSourceList)
        {
            if (source.clip != null && clip.name == source.clip.name)
            {
                source.Stop();
                return;
            }
        }
    }

    public static void StopBGM()
    {
        // Nothing happens when the layer is silent, so the claimed name stays set in that case.
        if (GetInstance().bgmAudioSource1.isPlaying)
        {
            GetInstance().playingBgmName1 = string.Empty;
            // The fade is started by string name so PlayBGM can cancel it by the same name.
            GetInstance().StartCoroutine("FadeOutBGM1");
        }
    }

    public static void StopBGM2()
    {
        if (GetInstance().bgmAudioSource2.isPlaying)
        {
            GetInstance().playingBgmName2 = string.Empty;
            GetInstance().StartCoroutine("FadeOutBGM2");
        }
    }

    public static void StopBGMEffect()
    {
        if (GetInstance().bgmEffectAudioSource.isPlaying)
        {
            GetInstance().playingBgmEffectName = string.Empty;
            GetInstance().StartCoroutine("FadeOutBGMEffect");
        }
    }

    private IEnumerator FadeOutBGM1()
    {
        // Fades linearly over one second from the stored level. With BGMVolume 0.8, after 0.25 s
        // the volume is 0.75 × 0.8 = 0.6. When time is up the source stops and keeps its last low
        // volume, which the next PlayBGM resets.
        AudioSource audioSoure = bgmAudioSource1;
        float fadeTime = 1f;
        float time = 0f;
        while (time < fadeTime)
        {
            if (audioSoure.isPlaying)
            {
                audioSoure.volume = (fadeTime - time) / fadeTime * BGMVolume;
            }
            // Waits one frame, then adds that frame's duration to the elapsed time.
            yield return 0;
            time += Time.deltaTime;
        }
        audioSoure.Stop();
    }

    private IEnumerator FadeOutBGM2()
    {
        AudioSource audioSoure = bgmAudioSource2;
        float fadeTime = 1f;
        float time = 0f;
        while (time < fadeTime)
        {
            if (audioSoure.isPlaying)
            {
                audioSoure.volume = (fadeTime - time) / fadeTime * BGMVolume;
            }
            yield return 0;
            time += Time.deltaTime;
        }
        audioSoure.Stop();
    }

    private IEnumerator FadeOutBGMEffect()
    {
        AudioSource audioSoure = bgmEffectAudioSource;
        float fadeTime = 1f;
        float time = 0f;
        while (time < fadeTime)
        {
            if (audioSoure.isPlaying)
            {
                // Scales from sfxVolume, the level PlayBGMEffect gives this layer.
                audioSoure.volume = (fadeTime - time) / fadeTime * sfxVolume;
            }
            yield return 0;
            time += Time.deltaTime;
        }
        audioSoure.Stop();
    }

    /// <summary>
    /// Maps menu and scene music ids to resource paths. Any other id returns an empty string, which
    /// the play methods treat as nothing to play.
    /// </summary>
    public static string GetBgmStringDefine(BgmId bgmId)
    {
        switch (bgmId)
        {
            case BgmId.UI_MAIN:
                return "Sounds/SFX Master/ogg/Music/Heroes Flick Main UI Music";
            case BgmId.UI_SHOP:
                return "Sounds/SFX Master/ogg/Music/Heroes Flick Bee Music";
            case BgmId.UI_ISLAND_DAY:
                return "Sounds/SFX Master/ogg/UI/General/stage_sea_background_loop";
            case BgmId.UI_ISLAND_NIGHT:
                return "Sounds/SFX Master/ogg/UI/General/stage_night_background_loop";
            case BgmId.COVER:
                return "Sounds/SFX Master/ogg/Music/Heroes Flick_New Opening Mastered_V02";
            case BgmId.COVER_TREE:
                return "Sounds/SFX Master/ogg/UI/General/opening_trees_background_loop";
            default:
                return string.Empty;
        }
    }
}

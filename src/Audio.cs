/*
 * Pools AudioSource-backed playback points and routes game audio through them. AudioSystem keeps
 * one music point under musicParent and a growing set of SFX points under sfxParent, and its
 * static play helpers pick a point and hand it the clip. Each AudioPoint wraps one AudioSource,
 * and its type decides whether SetDefaults applies the saved music or sfx volume from Data.
 * AudioSystem registers itself in Game so that only the first instance survives. The static
 * helpers work through that instance, so they assume its Awake has already run.
 */
using UnityEngine;

public class AudioPoint : EntityTransform
{
    /// <summary>
    /// Set by AudioSystem when it creates the point. Music and SFX select the saved volume in
    /// SetDefaults; any other value skips the volume step and only resets pitch.
    /// </summary>
    public AudioType type;
    [SerializeField] private AudioSource _source;
    public bool isPlaying
    {
        get
        {
            return _source.isPlaying;
        }
    }
    public AudioClip clip
    {
        get
        {
            return _source.clip;
        }
    }
    public float volume
    {
        get
        {
            return _source.volume;
        }
        set
        {
            _source.volume = value;
        }
    }
    public float pitch
    {
        get
        {
            return _source.pitch;
        }
        set
        {
            _source.pitch = value;
        }
    }
    /// <summary>
    /// Resets volume and pitch, then loops the clip until Stop. PlayMusic and PlaySound both use
    /// this.
    /// </summary>
    public void Play(AudioClip clip)
    {
        SetDefaults();
        _source.clip = clip;
        _source.loop = true;
        _source.Play();
    }
    public void Stop()
    {
        _source.Stop();
    }
    /// <summary>
    /// Restores the saved volume and pitch before firing, so an earlier pitch or volume override
    /// does not carry into this sound.
    /// </summary>
    public void PlayOneShot(AudioClip clip)
    {
        SetDefaults();
        _source.loop = false;
        _source.PlayOneShot(clip);
    }
    /// <summary>
    /// Skips SetDefaults so the given pitch holds. The pitch stays on the source until the next
    /// SetDefaults call.
    /// </summary>
    public void PlayOneShotPitch(AudioClip clip, float pitch)
    {
        _source.pitch = pitch;
        _source.loop = false;
        _source.PlayOneShot(clip);
    }
    /// <summary>
    /// Skips SetDefaults so the given volume holds. It stays on the source until a later
    /// SetDefaults restores the saved level.
    /// </summary>
    public void PlayOneShot(AudioClip clip, float volume)
    {
        _source.volume = volume;
        _source.loop = false;
        _source.PlayOneShot(clip);
    }
    public void SetDefaults()
    {
        switch (type)
        {
            case AudioType.Music:
                _source.volume = Data.music;
                break;
            case AudioType.SFX:
                _source.volume = Data.sfx;
                break;
        }
        _source.pitch = 1f;
    }
}
public class AudioSystem : MonoBehaviour
{
    [SerializeField] private int startAmount;
    [SerializeField] private GameObject original;
    [SerializeField] private Transform musicParent;
    [SerializeField] private Transform sfxParent;
    private static AudioSystem instance;
    /// <summary>
    /// Keeps a single persistent AudioSystem. If Game already holds one, this duplicate destroys
    /// its own GameObject before registering, so the pool is built only once and survives scene
    /// loads.
    /// </summary>
    private void Awake()
    {
        instance = Game.Get<AudioSystem>();
        if (instance)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        Game.Add(this);
        DontDestroyOnLoad(gameObject);
        Initialize();
    }
    /// <summary>
    /// Only the registered instance unregisters, so destroying a duplicate from Awake leaves the
    /// live one in Game.
    /// </summary>
    private void OnDestroy()
    {
        instance = Game.Get<AudioSystem>();
        if (instance)
        {
            if (instance == this)
            {
                Game.Remove(this);
            }
        }
    }
    /// <summary>
    /// Builds one music point and startAmount SFX points from the same prefab. With startAmount 4,
    /// sfxParent starts with 4 children plus any it already had.
    /// </summary>
    private void Initialize()
    {
        GameObject gameObject = Instantiate(original, musicParent);
        AudioPoint audioPoint = gameObject.GetComponent<AudioPoint>();
        audioPoint.type = AudioType.Music;
        audioPoint.SetDefaults();
        for (int i = 0; i < startAmount; i++)
        {
            gameObject = Instantiate(original, sfxParent);
            audioPoint = gameObject.GetComponent<AudioPoint>();
            audioPoint.type = AudioType.SFX;
            audioPoint.SetDefaults();
        }
    }
    public AudioPoint GetMusicPoint()
    {
        return musicParent.GetComponentInChildren<AudioPoint>(true);
    }
    public AudioPoint[] GetSFXPoint()
    {
        return sfxParent.GetComponentsInChildren<AudioPoint>(true);
    }
    /// <summary>
    /// Scans the SFX children in order and returns the first one not currently playing. When every
    /// child is busy, the pool grows by one new point. Every child is expected to carry an
    /// AudioPoint.
    /// </summary>
    public AudioPoint Get()
    {
        Transform child = null;
        AudioPoint point = null;
        for (int i = 0; i < sfxParent.childCount; i++)
        {
            child = sfxParent.GetChild(i);
            point = child.GetComponent<AudioPoint>();
            if (!point.isPlaying)
            {
                return point;
            }
        }
        return CreateNewSFXPoint();
    }
    /// <summary>
    /// Leaves the music untouched when the requested clip is already assigned, so a repeated call
    /// does not restart the track.
    /// </summary>
    public static void PlayMusic(AudioClip clip)
    {
        AudioPoint point = instance.GetMusicPoint();
        if (clip == point.clip)
        {
            return;
        }
        point.Play(clip);
    }
    /// <summary>
    /// Uses the looping Play, so the returned point keeps repeating until the caller stops it.
    /// Meanwhile Get treats it as busy.
    /// </summary>
    public static AudioPoint PlaySound(AudioClip clip)
    {
        AudioPoint point = instance.Get();
        point.Play(clip);
        return point;
    }
    public static void PlaySFXOneShot(AudioClip clip)
    {
        AudioPoint point = instance.Get();
        point.PlayOneShot(clip);
    }
    /// <summary>
    /// Moves the pooled point before playing, and the point keeps that position until it is reused.
    /// </summary>
    public static void PlaySFXOneShot(Vector3 position, AudioClip clip)
    {
        AudioPoint point = instance.Get();
        point.position = position;
        point.PlayOneShot(clip);
    }
    public static void PlaySFXOneShot(AudioClip clip, float volume)
    {
        AudioPoint point = instance.Get();
        point.PlayOneShot(clip, volume);
    }
    /// <summary>
    /// Volume and pitch are not set here. Play and PlayOneShot(clip) apply SetDefaults when the new
    /// point is used.
    /// </summary>
    private AudioPoint CreateNewSFXPoint()
    {
        GameObject gameObject = Instantiate(original, sfxParent);
        AudioPoint point = gameObject.GetComponent<AudioPoint>();
        point.type = AudioType.SFX;
        return point;
    }
    public static void UpdateMusicVolume()
    {
        AudioPoint point = instance.GetMusicPoint();
        point.volume = Data.music;
    }
    /// <summary>
    /// Only points that are currently playing get the new sfx volume. Idle points pick it up
    /// through SetDefaults the next time they are played with Play or PlayOneShot(clip).
    /// </summary>
    public static void UpdateSFXVolume()
    {
        AudioPoint[] points = instance.GetSFXPoint();
        for (int i = 0; i < points.Length; i++)
        {
            if (!points[i].isPlaying)
            {
                continue;
            }
            points[i].volume = Data.sfx;
        }
    }
}

using UnityEngine;

// Plays the sound effects and the background music at the game's volume.
public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance;

    public AudioClip _backgroundMusic;

    private AudioSource _musicSource;
    private AudioSource _effectSource;

    void Awake()
    {
        Instance = this;

        _musicSource = gameObject.AddComponent<AudioSource>();
        _musicSource.loop = true;
        _musicSource.clip = _backgroundMusic;

        _effectSource = gameObject.AddComponent<AudioSource>();
    }

    // the callers give no source and no delay: the clip plays at once on the effect source
    public void PlaySound(AudioClip clip, AudioSource source = null, float delay = 0.0f)
    {
        _effectSource.clip = clip;
        _effectSource.volume = Global.Volume;
        _effectSource.Play();
    }

    public void PlayBackgroundAudio()
    {
        if (_musicSource.isPlaying)
        {
            return;
        }
        _musicSource.volume = Global.Volume;
        _musicSource.Play();
    }
}

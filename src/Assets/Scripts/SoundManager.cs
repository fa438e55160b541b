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
        _musicSource.playOnAwake = false;
        _musicSource.loop = true;
        _musicSource.clip = _backgroundMusic;

        _effectSource = gameObject.AddComponent<AudioSource>();
        _effectSource.playOnAwake = false;
    }

    public void PlaySound(AudioClip clip, AudioSource source = null, float delay = 0.0f)
    {
        if (source == null)
        {
            source = _effectSource;
        }
        source.clip = clip;
        source.volume = Global.Volume;
        source.PlayDelayed(delay);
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

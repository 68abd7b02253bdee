using UnityEngine;
using Common.Base;

/// <summary>
/// Plays the sounds and the background music. The music and sound switches are saved and both
/// start on.
/// </summary>
public class AudioPlayer : MonoSingleton<AudioPlayer>
{
    const string kMusicKey = "enable_music";
    const string kAudioKey = "enable_audio";
    const string kBGMPath = "Audio/bgm";

    AudioSource mSource;

    void Start()
    {
        StartBGM();
    }

    public bool enableMusic
    {
        get
        {
            return LocalDataManager.GetInt(kMusicKey, 1) == 1;
        }
        set
        {
            LocalDataManager.SetInt(kMusicKey, value ? 1 : 0);
            // Turning music off stops it at once; turning it on leaves the start to StartBGM.
            if (!value)
            {
                source.Stop();
            }
        }
    }

    public bool enableAudio
    {
        get
        {
            return LocalDataManager.GetInt(kAudioKey, 1) == 1;
        }
        set
        {
            LocalDataManager.SetInt(kAudioKey, value ? 1 : 0);
        }
    }

    public void PlayAudio(string path)
    {
        if (!enableAudio)
        {
            return;
        }
        source.PlayOneShot(Resources.Load<AudioClip>(path));
    }

    public void StartBGM()
    {
        if (!enableMusic)
        {
            return;
        }
        source.clip = Resources.Load<AudioClip>(kBGMPath);
        source.loop = true;
        source.Play();
    }

    // One source plays the looping music; sounds play over it as one-shots. It is made on first
    // use, so a sound asked for before this object woke still plays.
    AudioSource source
    {
        get
        {
            if (mSource == null)
            {
                mSource = gameObject.AddComponent<AudioSource>();
            }
            return mSource;
        }
    }
}

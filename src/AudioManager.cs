using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// 单例
    /// </summary>
    private static AudioManager instance = null;
    /// <summary>
    /// 音效音乐播放器
    /// </summary>
    private AudioSource _mSource;
    /// <summary>
    /// 存放音效的音效池
    /// </summary>
    private Dictionary<string, List<Sound>> _pool = new Dictionary<string, List<Sound>>();
    /// <summary>
    /// 音频文件路径
    /// </summary>
    private string _audioPath = "Audio/";
    /// <summary>
    /// 音频开关 Key
    /// </summary>
    private string _audioSwitchKey = "audioSwitch";
    /// <summary>
    /// 音乐开关 Key
    /// </summary>
    private string _musicSwitchKey = "ausicSwitch";

    /// <summary>
    /// 单例
    /// </summary>
    public static AudioManager Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// 音频开关  0开  1关
    /// </summary>
    public int AudioSwitch
    {
        get
        {
            // A missing key reads as 0, so sound is on until it is set to 1.
            return PlayerPrefs.GetInt(_audioSwitchKey);
        }
        set
        {
            PlayerPrefs.SetInt(_audioSwitchKey, value);
        }
    }

    /// <summary>
    /// 音乐开关  0开  1关
    /// </summary>
    public int MusicSwitch
    {
        get
        {
            return PlayerPrefs.GetInt(_musicSwitchKey);
        }
        set
        {
            // Turning music back on restarts the current clip from its start.
            PlayerPrefs.SetInt(_musicSwitchKey, value);

            if (value == 0)
            {
                _mSource.Play();
            }
            else
            {
                _mSource.Stop();
            }
        }
    }

    private Transform _transform;

    private void Awake()
    {
        // A second AudioManager destroys its whole GameObject.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
        }
        _transform = transform;
        _mSource = _transform.GetComponent<AudioSource>();
        if (_mSource == null)
        {
            _mSource = gameObject.AddComponent<AudioSource>();
            // Looping is set only when the source is created here; an AudioSource that already
            // exists keeps its own settings.
            _mSource.loop = true;
        }
    }

    /// <summary>
    /// 播放背景音乐
    /// </summary>
    /// <param name="p_fileName">P file name.</param>
    public void PlayBG(string p_fileName)
    {
        // The clip is reloaded only when the name differs, so asking for the same track does not
        // restart it.
        if (_mSource.clip == null || p_fileName != _mSource.clip.name)
        {
            AudioClip clip = Resources.Load(_audioPath + p_fileName) as AudioClip;
            _mSource.clip = clip;
            if (MusicSwitch == 0)
            {
                _mSource.Play();
            }
        }
    }

    /// <summary>
    /// 停止播放背景音乐
    /// </summary>
    public void StopBG()
    {
        _mSource.Stop();
    }

    /// <summary>
    /// 播放音效
    /// </summary>
    /// <param name="p_fileName">音效名</param>
    public void Play(string p_fileName)
    {
        Play(p_fileName, null, 1);
    }

    /// <summary>
    /// 播放音效
    /// </summary>
    /// <param name="p_fileName">音效名</param>
    /// <param name="p_emitter">发音者 Transform</param>
    public void Play(string p_fileName, Transform p_emitter)
    {
        Play(p_fileName, p_emitter, 1);
    }

    /// <summary>
    /// 播放音效
    /// </summary>
    /// <param name="p_fileName">音效名</param>
    /// <param name="p_volume">Volume.</param>
    public void Play(string p_fileName, float p_volume)
    {
        Play(p_fileName, null, p_volume);
    }

    private AudioClip _tempAudioClip;
    private GameObject _tempAudioObject;
    private AudioSource _tempAudioSource;
    private Sound _tempSound;
    /// <summary>
    /// 播放音效
    /// </summary>
    /// <param name="p_fileName">音效名</param>
    /// <param name="p_emitter">发音者 Transform</param>
    /// <param name="p_volume">音量</param>
    public void Play(string p_fileName, Transform p_emitter, float p_volume)
    {
        if (AudioSwitch == 0)
        {
            // When no pooled Sound is free, a new one is built. It is named after the clip, which
            // is the name Recycle files it under.
            if (_pool.ContainsKey(p_fileName) == false || _pool[p_fileName].Count <= 0)
            {
                _tempAudioClip = Resources.Load(_audioPath + p_fileName) as AudioClip;
                _tempAudioObject = new GameObject(_tempAudioClip.name);
                _tempAudioObject.transform.parent = p_emitter != null ? p_emitter : _transform;
                _tempAudioObject.transform.localPosition = Vector3.zero;
                _tempAudioSource = _tempAudioObject.AddComponent<AudioSource>();
                // A spatial blend of 0 makes the sound fully 2D, so maxDistance has no effect on
                // loudness.
                _tempAudioSource.spatialBlend = 0;
                _tempAudioSource.maxDistance = 20;
                _tempAudioSource.clip = _tempAudioClip;
                _tempAudioSource.volume = p_volume;
                _tempAudioSource.loop = false;

                _tempSound = _tempAudioObject.AddComponent<Sound>();
                _tempSound.Init(_tempAudioSource);

                _tempSound = null;
                _tempAudioSource = null;
                _tempAudioObject = null;
                _tempAudioClip = null;
            }
            else
            {
                // A reused Sound stays under this manager, where Recycle put it, not under p_emitter.
                _tempSound = _pool[p_fileName][0];
                _pool[p_fileName].RemoveAt(0);
                _tempSound.GetComponent<AudioSource>().volume = p_volume;
                _tempSound.Play();

                _tempSound = null;
            }
        }
    }

    /// <summary>
    /// 回收音效
    /// </summary>
    /// <param name="p_source">P source.</param>
    public void Recycle(Sound p_source)
    {
        // Sounds are pooled by GameObject name, which has to match the file name passed to Play.
        if (_pool.ContainsKey(p_source.name) == false)
        {
            _pool.Add(p_source.name, new List<Sound>());
        }
        _pool[p_source.name].Add(p_source);
        // Kept under this manager, so an emitter destroyed later does not take a pooled Sound with it.
        p_source.transform.parent = _transform;
    }
}

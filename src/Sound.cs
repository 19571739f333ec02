/*
 * A pooled one-shot sound: Init stores the AudioSource and plays it, and once the clip's length
 * has passed the object hands itself back to AudioManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class Sound : MonoBehaviour
{
    private AudioSource _source;
    public void Init(AudioSource p_source)
    {
        _source = p_source;
        Play();
    }

    public void Play()
    {
        _source.Play();
        Invoke("Recycle", _source.clip.length);  // 延时回收
    }

    void Recycle()
    {
        AudioManager.Instance.Recycle(this);  // 回收自己
    }

}

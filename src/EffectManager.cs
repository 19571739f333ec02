/*
 * Pools particle effects by name. Play reuses a pooled Effect for that name or instantiates the
 * prefab from Resources under Effect/, and each Effect hands itself back through Recycle when its
 * particle duration ends. Awake must have run before Instance is used.
 */
using System.Collections.Generic;
using UnityEngine;

public class EffectManager : MonoBehaviour
{
    /// <summary>
    /// 单例
    /// </summary>
    private static EffectManager _instance;
    public static EffectManager Instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// 存放特效的池
    /// </summary>
    private Dictionary<string, List<Effect>> _pool = new Dictionary<string, List<Effect>>();
    /// <summary>
    /// 特效文件路径
    /// </summary>
    private string _effectPath = "Effect/";

    private void Awake()
    {
        _instance = this;
    }

    private GameObject _tempEffectObject;
    private Effect _tempEffect;
    /// <summary>
    /// 播放特效
    /// </summary>
    /// <param name="p_fileName">P file name.</param>
    /// <param name="p_pos">P position.</param>
    public void Play(string p_fileName, Vector3 p_pos)
    {
        if (!_pool.ContainsKey(p_fileName) || _pool[p_fileName].Count <= 0)
        {
            _tempEffectObject = Instantiate(Resources.Load(_effectPath + p_fileName)) as GameObject;
            // Naming the object after the file name lets Recycle, which keys on the object's name,
            // file it under the same key that Play looks up.
            _tempEffectObject.name = p_fileName;
            _tempEffectObject.transform.position = p_pos;
            _tempEffectObject.transform.parent = transform;
            _tempEffect = _tempEffectObject.AddComponent<Effect>();
            // Init plays at once and schedules the return to the pool, so nothing more is needed
            // here.
            _tempEffect.Init(_tempEffect.GetComponent<ParticleSystem>());

            _tempEffect = null;
            _tempEffectObject = null;
        }
        else
        {
            // Takes the oldest pooled entry and removes it, so a second Play in the same frame
            // cannot take it as well.
            _tempEffect = _pool[p_fileName][0];
            _pool[p_fileName].RemoveAt(0);
            _tempEffect.transform.position = p_pos;
            _tempEffect.Play();
            _tempEffect = null;
        }
    }

    /// <summary>
    /// 回收
    /// </summary>
    /// <param name="p_effect">P effect.</param>
    public void Recycle(Effect p_effect)
    {
        if (!_pool.ContainsKey(p_effect.name))
        {
            _pool.Add(p_effect.name, new List<Effect>());
        }
        _pool[p_effect.name].Add(p_effect);
    }
}

using UnityEngine;

public class Effect : MonoBehaviour
{
    /// <summary>
    /// 特效粒子系统
    /// </summary>
    private ParticleSystem _particle;

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="p_particle">P particle.</param>
    public void Init(ParticleSystem p_particle)
    {
        _particle = p_particle;
        Play();

    }

    /// <summary>
    /// 播放特效
    /// </summary>
    public void Play()
    {
        _particle.Play(true);
        // The effect returns itself to the pool after one duration of its particle system. Longer
        // particle lifetimes can be cut off by the Stop in Recycle.
        Invoke("Recycle", _particle.duration);
    }

    /// <summary>
    /// 回收
    /// </summary>
    private void Recycle()
    {
        _particle.Stop(true);
        EffectManager.Instance.Recycle(this);
    }
}

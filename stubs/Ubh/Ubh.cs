// Stand-in for the bullet plug-in (Ubh*): shot controllers that fire their shots in turn, n-way
// shots, and bullets: real objects made from their prefab, taken from and given back to a pool,
// that fly at their speed (homing ones turn to their target after a delay) and go back to the
// pool once off screen or, homing, at their target.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UbhMonoBehaviour : MonoBehaviour { }

public class UbhSingletonMonoBehavior<T> : UbhMonoBehaviour where T : MonoBehaviour
{
    static T _instance;

    /// <summary> Made on first use, and again once the scene that held it is gone. </summary>
    public static T instance
    {
        get
        {
            if (_instance == null) _instance = new GameObject(typeof(T).Name).AddComponent<T>();
            return _instance;
        }
    }
}

public static class UbhUtil
{
    public static bool IsMobilePlatform()
    {
        return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
    }
}

public class UbhObjectPool : UbhSingletonMonoBehavior<UbhObjectPool>
{
    readonly Dictionary<GameObject, List<UbhBullet>> _free = new Dictionary<GameObject, List<UbhBullet>>();

    internal UbhBullet GetBullet(GameObject prefab, Vector3 position)
    {
        if (!_free.TryGetValue(prefab, out List<UbhBullet> free)) _free[prefab] = free = new List<UbhBullet>();
        UbhBullet bullet;
        if (free.Count > 0)
        {
            bullet = free[free.Count - 1];
            free.RemoveAt(free.Count - 1);
            bullet.transform.position = position;
            bullet.gameObject.SetActive(true);
        }
        else
        {
            GameObject go = Instantiate(prefab);
            go.transform.SetParent(transform);
            go.transform.position = position;
            bullet = go.GetComponent<UbhBullet>();
            bullet.prefab = prefab;
        }
        return bullet;
    }

    /// <summary> A bullet already back in the pool is left as it is. </summary>
    public void ReleaseBullet(UbhBullet bullet, bool destroy = false)
    {
        if (!bullet.gameObject.activeSelf) return;
        bullet.gameObject.SetActive(false);
        if (destroy) Destroy(bullet.gameObject);
        else _free[bullet.prefab].Add(bullet);
    }
}

public class UbhBullet : UbhMonoBehaviour
{
    internal GameObject prefab;
    float _speed, _angle, _homingDelay, _age;
    Transform _target;

    /// <summary> Angle 0 flies up; angles turn anticlockwise, as Transform.up. </summary>
    internal void Shot(float speed, float angle, Transform target, float homingDelay)
    {
        _speed = speed;
        _angle = angle;
        _target = target;
        _homingDelay = homingDelay;
        _age = 0;
        transform.eulerAngles = new Vector3(0, 0, angle);
    }

    void Update()
    {
        _age += Time.deltaTime;
        float step = _speed * Time.deltaTime;
        if (_target != null && _age >= _homingDelay)
        {
            Vector3 d = _target.position - transform.position;
            if (d.magnitude <= step)
            {
                UbhObjectPool.instance.ReleaseBullet(this);
                return;
            }
            _angle = Mathf.Atan2(d.y, d.x) * 180 / Mathf.PI - 90;
        }
        transform.eulerAngles = new Vector3(0, 0, _angle);
        transform.Translate(Vector3.up * step);

        Camera cam = Camera.main;
        Vector3 p = transform.position, min = cam.ViewportToWorldPoint(Vector3.zero), max = cam.ViewportToWorldPoint(Vector3.one);
        if (p.x < min.x - 2 || p.x > max.x + 2 || p.y < min.y - 2 || p.y > max.y + 2) UbhObjectPool.instance.ReleaseBullet(this);
    }
}

public abstract class UbhBaseShot : UbhMonoBehaviour
{
    public GameObject m_bulletPrefab;
    public int m_bulletNum = 1;
    public float m_bulletSpeed = 10;
    public Vector3 bulletSize = Vector3.one;

    public abstract void Shot();

    protected void ShotBullet(float angle, Transform target, float homingDelay)
    {
        UbhBullet bullet = UbhObjectPool.instance.GetBullet(m_bulletPrefab, transform.position);
        bullet.transform.localScale = bulletSize;
        bullet.Shot(m_bulletSpeed, angle, target, homingDelay);
    }
}

/// <summary>
/// m_bulletNum bullets over m_wayNum ways, m_betweenAngle apart around m_centerAngle, turned as
/// the shot's own object is.
/// </summary>
public class UbhNwayShot : UbhBaseShot
{
    public int m_wayNum = 5;
    public float m_centerAngle;
    public float m_betweenAngle = 10;

    public override void Shot()
    {
        int ways = Math.Max(1, m_wayNum);
        float center = m_centerAngle + transform.eulerAngles.z;
        for (int i = 0; i < m_bulletNum; i++)
            ShotBullet(center + m_betweenAngle * (i % ways - (ways - 1) / 2f), Target(), HomingDelay());
    }

    protected virtual Transform Target() { return null; }
    protected virtual float HomingDelay() { return 0; }
}

public class UbhNwayHomingShot : UbhNwayShot
{
    public Transform m_targetTransform;
    public float m_homingBeginDelayTime;

    protected override Transform Target() { return m_targetTransform; }
    protected override float HomingDelay() { return m_homingBeginDelayTime; }
}

/// <summary> Fires its shots in turn, each followed by its delay; over and over when m_loop. </summary>
public class UbhShotCtrl : UbhMonoBehaviour
{
    [Serializable]
    public class ShotInfo
    {
        public UbhBaseShot m_shotObj;
        public float m_afterDelay;
    }

    public List<ShotInfo> m_shotList = new List<ShotInfo>();
    public bool m_loop = true;
    IEnumerator _routine;

    public bool shooting { get; private set; }

    /// <summary> Starts over from the first shot. </summary>
    public void StartShotRoutine()
    {
        StopShotRoutine();
        _routine = ShotRoutine();
        shooting = true;
        StartCoroutine(_routine);
    }

    public void StopShotRoutine()
    {
        if (_routine != null) StopCoroutine(_routine);
        _routine = null;
        shooting = false;
    }

    IEnumerator ShotRoutine()
    {
        do
        {
            if (m_shotList.Count == 0) break;
            foreach (ShotInfo info in m_shotList)
            {
                info.m_shotObj.Shot();
                yield return new WaitForSeconds(info.m_afterDelay);
            }
        } while (m_loop);
        _routine = null;
        shooting = false;
    }
}

/*
 * A floating pickup that drifts at a random angle, reverses on hitting a border, and after ten
 * seconds returns itself to PropManager's pool.
 */
using UnityEngine;

/// <summary>  道具  </summary>
public class Prop : MonoBehaviour
{
    public PropType type;
    float _directionX;
    float _directionY;
    float _timeOfDuration = 10; //持续
    float _speed = 3;  //速度
    Vector3 _direction = Vector3.down;  //方向

    public void Play()
    {
        _directionX = Random.Range(-0.5f, 0.5f);
        // Random.Range(0, 10) gives 0 to 9, so 5 to 9 (half the rolls) send it downward and 0 to 4
        // upward.
        if (Random.Range(0, 10) > 4)
        {
            _directionY = Random.Range(-1f, -0.5f);
        }
        else
        {
            _directionY = Random.Range(0.5f, 1);
        }
        _direction = new Vector3(_directionX, _directionY, 0);
        Invoke("Recycle", _timeOfDuration);
    }

    public void Recycle()
    {
        // Cancelling stops the pending timer from recycling the same pickup a second time once it
        // has been collected or cleared.
        if (IsInvoking("Recycle"))
        {
            CancelInvoke("Recycle");
        }
        PropManager.Instance.Recycle(this);
    }


    void Update()
    {
        transform.Translate(_direction * _speed * Time.deltaTime);
    }

    // 碰撞更换方向
    void OnTriggerEnter2D(Collider2D c)
    {
        // Borders are matched by name substring, and a top or bottom hit flips only the vertical
        // direction.
        if (c.name.Contains(God.Instance.BORDER_UP) || c.name.Contains(God.Instance.BORDER_DOWN))
        {
            _direction.y = -_direction.y;
        }
        else if (c.name.Contains(God.Instance.BORDER_LEFT) || c.name.Contains(God.Instance.BORDER_RIGHT))
        {
            _direction.x = -_direction.x;
        }
    }
}

/*
 * Collects coins at the gold counter: coin bullets entering its trigger play a sound, go back to
 * the bullet pool, and make the gold icon pulse.
 */
using UnityEngine;

public class GoldPool : MonoBehaviour
{
    public Transform gold_pos;
    public Transform goldIcon;

    private void Start()
    {
        if (gold_pos != null)
        {
            transform.position = gold_pos.position;
        }
    }

    private Transform _tempColliderTransform;

    private void OnTriggerEnter2D(Collider2D c)
    {
        _tempColliderTransform = c.transform;

        string name = _tempColliderTransform.name;

        // The icon pulses to 1.3 and scales back to 1 over 0.1 s even when the collider has no
        // UbhBullet.
        if (name.Contains("jinbi"))
        {
            UbhBullet bullet=_tempColliderTransform.GetComponent<UbhBullet>();
            if (bullet != null)
            {
                AudioManager.Instance.Play("Sound_money");
                UbhObjectPool.instance.ReleaseBullet(bullet, false);
            }
            goldIcon.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
            iTween.ScaleTo(goldIcon.gameObject, Vector3.one, 0.1f);
        }

        _tempColliderTransform = null;
    }
}

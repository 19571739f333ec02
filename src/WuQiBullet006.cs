using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// WuQi006's bullet: each enemy body it touches heads for it (Enemy.blackHole) until the bullet is released.
/// </summary>
public class WuQiBullet006 : MonoBehaviour
{
    private List<Enemy> _caught = new List<Enemy>();

    void OnTriggerEnter2D(Collider2D c)
    {
        Enemy enemy = c.GetComponentInParent<Enemy>();
        if (c.name == "Enemy" && enemy != null)
        {
            enemy.blackHole = transform;
            _caught.Add(enemy);
        }
    }

    void OnDisable()
    {
        // An enemy caught since by another bullet keeps that one.
        foreach (Enemy enemy in _caught)
        {
            if (enemy.blackHole == transform)
            {
                enemy.blackHole = null;
            }
        }
        _caught.Clear();
    }
}

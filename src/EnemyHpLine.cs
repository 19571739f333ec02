/*
 * Draws a line between two enemies while both are alive, active and within the given distance, and
 * returns itself to EnemyManager's pool once any of these fails.
 */
using UnityEngine;

public class EnemyHpLine : MonoBehaviour
{
	private LineRenderer _line;

	private Transform _pointA;

	private Transform _pointB;

	private Enemy _enemyA;

	private Enemy _enemyB;

	private float _hpDistance = 4f;

	public void Set(Transform p_pointA, Transform p_pointB, float p_distance)
	{
		if (_line == null)
		{
			_line = transform.GetComponent<LineRenderer>();
		}
		_pointA = p_pointA;
		_pointB = p_pointB;
		_enemyA = _pointA.GetComponent<Enemy>();
		_enemyB = _pointB.GetComponent<Enemy>();
		_hpDistance = p_distance;
	}

	private void Update()
	{
		if (_pointA == null)
		{
			return;
		}
		if (_enemyA.hp > 0 && _enemyB.hp > 0 && _enemyA.gameObject.activeSelf && _enemyB.gameObject.activeSelf)
		{
			if (Vector3.Distance(_pointA.position, _pointB.position) < _hpDistance)
			{
				_line.SetPosition(0, _pointA.position);
				_line.SetPosition(1, _pointB.position);
			}
			else
			{
				Recycle();
			}
		}
		else
		{
			Recycle();
		}
	}

	/// <summary>
	/// Clearing _pointA makes Update idle until Set runs again.
	/// </summary>
	private void Recycle()
	{
		_pointA = null;
		_pointB = null;
		EnemyManager.Instance.RecycleHpLine(this);
	}
}

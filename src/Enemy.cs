/*
 * Runs one pooled enemy. Set configures type, size level and hit points, and calls Init on first
 * use to cache child transforms and hook up trigger listeners. Update moves the enemy and bounces
 * it off the world bounds, or pins it to a star point while it is parented. Trigger callbacks
 * apply bullet damage, track nearby enemies and the player, and attach free enemies. Hurt lowers
 * hit points through SetHp; at zero it splits or pays gold, plays effects and hands the enemy back
 * to EnemyManager. Coroutines started in Set add type-specific timed behaviour, and OnDisable
 * resets state for reuse.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BigNumber;
using UnityEngine;
using UnityEngine.UI;

public class Enemy : MonoBehaviour
{
	/// <summary>
	/// Bullet collider names also contain "Player", so the warning triggers test for this first to
	/// keep bullets from counting as the player.
	/// </summary>
	public const string NAME_PLAYER_BULLET = "PlayerBullet";

	private EnemyType _type;

	private BigInteger _hp;

	private BigInteger _maxHp;

	/// <summary>
	/// Size level, handled as 1 to 5 in Set. It picks scale, the speed multiplier, how a death
	/// splits and which explosion plays.
	/// </summary>
	private int _bigLv;

	/// <summary>
	/// Body sprite level, 1 to 5. Set resets it to 0 so that the first SetHp always picks a sprite.
	/// </summary>
	private int _colorLv;

	private float _moveSpeed = 7f;

	/// <summary>
	/// Speed after size scaling. The hit slowdown is computed from it, and DisAnimator restores it.
	/// </summary>
	private float _moveSpeedRecord;

	public float rotSpeedA = 50f;

	private float _rotSpeedA;

	public float rotSpeedB = 50f;

	private float _rotSpeedB;

	private Animator _animator;

	private Animator _animator_skill;

	private Text _text;

	private Transform _bodyP;

	private Transform _ornament;

	private Transform _warning;

	/// <summary>
	/// Radius of the warning trigger. It is passed to the hp and buff lines as the distance at
	/// which they break.
	/// </summary>
	private float _warningDistance;

	private Transform _bodyCollider;

	private Transform _startPoint01;

	private Transform _startPoint02;

	private Transform _startPoint03;

	private Transform _startPoint04;

	private Transform _startPoint05;

	public Transform followTarget;

	public Transform blackHole;

	private Vector3 _direction = Vector3.zero;

	private Vector3 _shakeValue = new Vector3(0.1f, 0.1f, 0.1f);

	/// <summary>
	/// Lets an Enemy09 connect enemies only after Enemy09Star has waited 2 seconds. OnDisable
	/// clears it.
	/// </summary>
	private bool _starEnable;

	private List<Transform> _bodys = new List<Transform>();

	/// <summary>
	/// Enemies whose body entered this warning radius. Enemy02 heals them.
	/// </summary>
	private List<Enemy> _warningEnemy = new List<Enemy>();

	/// <summary>
	/// Enemies this one parented to its star points. Hurt detaches them on death.
	/// </summary>
	private List<Enemy> _enemys_connect = new List<Enemy>();

	private Player _player;

	private int _tempI;

	/// <summary>
	/// This enemy's own body collider, cached while it is attached to a follow target and cleared
	/// once it moves freely again.
	/// </summary>
	private CircleCollider2D t_followCache;

	/// <summary>
	/// Values saved by the Enemy03 and Enemy07 coroutines so they can be restored later.
	/// </summary>
	private float _tempSpeed;

	private float _tempRotSpeed;

	private readonly string NAME_BODY = "body";

	private readonly string NAME_ORNAMENT = "ornament";

	private readonly string NAME_TEXT = "text";

	private readonly string NAME_WARNING = "warning";

	public EnemyType type
	{
		get
		{
			return _type;
		}
	}

	public BigInteger hp
	{
		get
		{
			return _hp;
		}
	}

	/// <summary>
	/// Runs once per pooled object and needs the children p, p/body, p/text, p/ornament, warning
	/// (with a CircleCollider2D) and Enemy. It reads _type, so Set must assign the type first. The
	/// sorting layer given on this first call is kept by all later reuses.
	/// </summary>
	private void Init(int p_layer)
	{
		Transform p = transform.Find("p");
		_animator = p.GetComponent<Animator>();
		_animator.enabled = false;
		_bodyP = p.Find(NAME_BODY);
		_animator_skill = _bodyP.GetComponent<Animator>();
		_text = p.Find(NAME_TEXT).GetComponentInChildren<Text>();
		_ornament = p.Find(NAME_ORNAMENT);
		_warning = transform.Find(NAME_WARNING);
		_warningDistance = _warning.GetComponent<CircleCollider2D>().radius;
		_bodyCollider = transform.Find("Enemy");
		_startPoint01 = _ornament.Find("startPoint01");
		_startPoint02 = _ornament.Find("startPoint02");
		_startPoint03 = _ornament.Find("startPoint03");
		_startPoint04 = _ornament.Find("startPoint04");
		_startPoint05 = _ornament.Find("startPoint05");
		Trigger2DEventListener.Get(_warning.gameObject).mTriggerEnter += WarningTriggerEnter;
		Trigger2DEventListener.Get(_warning.gameObject).mTriggerExit += WarningTriggerExit;
		Trigger2DEventListener.Get(_bodyCollider.gameObject).mTriggerEnter += BodyOnTriggerEnter2D;
		// Only the first start point is tested; if it exists, all five are expected.
		if (_startPoint01 != null)
		{
			Trigger2DEventListener.Get(_startPoint01.gameObject).mTriggerEnter += StarPoint01TrigggerEnter;
			Trigger2DEventListener.Get(_startPoint02.gameObject).mTriggerEnter += StarPoint02TrigggerEnter;
			Trigger2DEventListener.Get(_startPoint03.gameObject).mTriggerEnter += StarPoint03TrigggerEnter;
			Trigger2DEventListener.Get(_startPoint04.gameObject).mTriggerEnter += StarPoint04TrigggerEnter;
			Trigger2DEventListener.Get(_startPoint05.gameObject).mTriggerEnter += StarPoint05TrigggerEnter;
		}
		// Each body child is one colour variant, indexed by _colorLv - 1, so five children are
		// needed.
		for (int i = 0; i < _bodyP.childCount; i++)
		{
			_bodys.Add(_bodyP.GetChild(i));
			_bodys[i].GetComponent<SpriteRenderer>().sortingOrder = p_layer;
		}
		// These four types draw their ornament behind the body; all others draw it in front. The
		// text canvas goes on top.
		if (_type == EnemyType.Enemy03 || _type == EnemyType.Enemy11 || _type == EnemyType.Enemy04 || _type == EnemyType.Enemy05)
		{
			_ornament.GetComponent<SpriteRenderer>().sortingOrder = p_layer - 1;
		}
		else
		{
			_ornament.GetComponent<SpriteRenderer>().sortingOrder = p_layer + 1;
		}
		_text.GetComponentInParent<Canvas>().sortingOrder = p_layer + 2;
	}

	/// <summary>
	/// Accepts another enemy only if it has no parent, is not this enemy or this enemy's own
	/// parent, and is not already connected. It is then parented here, and its followTarget makes
	/// its Update hold it on the point.
	/// </summary>
	private void ConnectEnemy(Transform p_point, Collider2D p_other)
	{
		if (_type != EnemyType.Enemy09 || !_starEnable)
		{
			return;
		}
		if (p_other.name.Contains("Enemy"))
		{
			Enemy enemy = p_other.transform.GetComponentInParent<Enemy>();
			if (enemy != null && enemy.transform.parent == null && enemy.transform != transform.parent && enemy != this && !_enemys_connect.Contains(enemy))
			{
				_enemys_connect.Add(enemy);
				enemy.transform.parent = transform;
				enemy.followTarget = p_point;
			}
		}
	}

	private void StarPoint01TrigggerEnter(Collider2D p_other)
	{
		ConnectEnemy(_startPoint01, p_other);
	}

	private void StarPoint02TrigggerEnter(Collider2D p_other)
	{
		ConnectEnemy(_startPoint02, p_other);
	}

	private void StarPoint03TrigggerEnter(Collider2D p_other)
	{
		ConnectEnemy(_startPoint03, p_other);
	}

	private void StarPoint04TrigggerEnter(Collider2D p_other)
	{
		ConnectEnemy(_startPoint04, p_other);
	}

	private void StarPoint05TrigggerEnter(Collider2D p_other)
	{
		ConnectEnemy(_startPoint05, p_other);
	}

	private void WarningTriggerEnter(Collider2D p_other)
	{
		if (p_other.name.Contains("Enemy"))
		{
			// The matched collider is a child, so the Enemy component sits on its parent.
			_warningEnemy.Add(p_other.transform.parent.GetComponent<Enemy>());
			if (_type == EnemyType.Enemy02)
			{
				EnemyManager.Instance.CreateHpLine(transform, p_other.transform.parent, _warningDistance);
			}
		}
		else if (!p_other.name.Contains(NAME_PLAYER_BULLET) && p_other.name.Contains("Player"))
		{
			if (_player == null)
			{
				_player = p_other.GetComponent<Player>();
			}
			if (_type == EnemyType.Enemy05)
			{
				if (_player != null)
				{
					EnemyManager.Instance.CreateBuffLine(transform, _player.hpBody.transform, _warningDistance);
					_player.AddSpeedLimit(this);
				}
			}
		}
	}

	/// <summary>
	/// Mirrors the enter handler. Clearing _player also stops Enemy10 homing.
	/// </summary>
	private void WarningTriggerExit(Collider2D p_other)
	{
		if (p_other.name.Contains("Enemy"))
		{
			_warningEnemy.Remove(p_other.transform.parent.GetComponent<Enemy>());
		}
		else if (!p_other.name.Contains(NAME_PLAYER_BULLET) && p_other.name.Contains("Player"))
		{
			if (_type == EnemyType.Enemy05 && _player != null)
			{
				_player.RemoveSpeedLimit(this);
			}
			_player = null;
		}
	}

	/// <summary>
	/// Integer division: with _maxHp 1000 and a ratio of 20, this adds 50. Nothing here limits the
	/// result to _maxHp.
	/// </summary>
	public void HPRecycle(int p_ratio)
	{
		SetHp(_hp + _maxHp / p_ratio);
	}

	public void Hurt(BigInteger p_hurt)
	{
		SetHp(_hp - p_hurt);
		if (_hp <= 0)
		{
			// A size-5 enemy drops a box only while the level's box count is below 1.
			if (_bigLv == 5 && LevelManager.Instance.get_box_count < 1)
			{
				PropManager.Instance.Create(PropType.Box, transform.position);
			}
			// Children are one size smaller with half the max hp. For example, size 4 with max 800
			// gives two size-3 enemies with 400 each. Enemy12 makes three and adds _bigLv - 1 to
			// the level's enemy total.
			if (_bigLv > 1)
			{
				int count = 2;
				if (_type == EnemyType.Enemy12)
				{
					LevelManager.Instance.AddEnemyTotalCount(_bigLv - 1);
					count = 3;
				}
				for (int i = 0; i < count; i++)
				{
					EnemyManager.Instance.Create(_type, transform.position, _bigLv - 1, _maxHp / 2, EnemyManager.Instance.GetRandomDirection(false));
				}
			}
			else
			{
				GoldAnimation.Instance.CreateGold(transform.position);
				LevelManager.Instance.AddGold();
			}
			God.Instance.PauseAnimation();
			// Shakes only while SWITCH_SHOT_SHAKE is 0. Setting shakeing keeps overlapping deaths
			// from starting more shakes.
			if (GameDataManager.Instance.gameData.SWITCH_SHOT_SHAKE == 0 && !God.Instance.shakeing)
			{
				God.Instance.shakeing = true;
				iTween.ShakePosition(Camera.main.gameObject, _shakeValue, 0.1f);
			}
			string ani;
			// Size 1 gives bombLv1, sizes 2 and 3 give bombLv2, and larger sizes give bombLv3.
			if (_bigLv == 1)
			{
				ani = "bombLv1";
			}
			else if (_bigLv == 2 || _bigLv == 3)
			{
				ani = "bombLv2";
			}
			else
			{
				ani = "bombLv3";
			}
			EffectManager.Instance.Play(ani, transform.position);
			AudioManager.Instance.Play("bome3", null, 0.3f);
			// Connected enemies that are still active get their parent cleared, so their Update
			// returns to free movement.
			for (int j = 0; j < _enemys_connect.Count; j++)
			{
				if (_enemys_connect[j].gameObject.activeSelf)
				{
					_enemys_connect[j].transform.parent = null;
				}
			}
			_enemys_connect.Clear();
			_warningEnemy.Clear();
			// Per-type cleanup. Enemy05 lifts the speed limit it put on the player. Enemy08 is
			// recycled by its coroutine, which is why the final Recycle skips it.
			switch (_type)
			{
			case EnemyType.Enemy02:
				StopCoroutine(Enemy02HpRecycle());
				break;
			case EnemyType.Enemy03:
				StopCoroutine(Enemy03HightSpeed());
				break;
			case EnemyType.Enemy05:
				if (_player != null)
				{
					_player.RemoveSpeedLimit(this);
				}
				break;
			case EnemyType.Enemy06:
				StopCoroutine(Enemy06HpRecycle());
				break;
			case EnemyType.Enemy07:
				StopCoroutine(Enemy07Split());
				break;
			case EnemyType.Enemy08:
				StartCoroutine(Enemy08Bomb());
				break;
			case EnemyType.Enemy11:
				StopCoroutine(Enemy11Split());
				break;
			}
			// Range(0, 100) yields 0 to 99, so a Probability of 30 gives a 30% drop chance;
			// Range(0, 2) then picks one of the two props evenly.
			if (UnityEngine.Random.Range(0, 100) < LevelManager.Instance.levelConfig.Probability)
			{
				switch (UnityEngine.Random.Range(0, 2))
				{
				case 0:
					PropManager.Instance.Create(PropType.HuoLi_QiangHua, transform.position);
					break;
				case 1:
					PropManager.Instance.Create(PropType.ShotSpeed_FanBei, transform.position);
					break;
				}
			}
			if (_type != EnemyType.Enemy08)
			{
				EnemyManager.Instance.Recycle(this);
			}
		}
	}

	/// <summary>
	/// Every second, heals each tracked enemy by a twentieth of its max hp. It walks backwards so
	/// that RemoveAt of dead entries skips nothing.
	/// </summary>
	private IEnumerator Enemy02HpRecycle()
	{
		while (true)
		{
			yield return new WaitForSeconds(1f);
			for (_tempI = _warningEnemy.Count - 1; _tempI > -1; _tempI--)
			{
				if (_warningEnemy[_tempI].hp <= 0)
				{
					_warningEnemy.RemoveAt(_tempI);
				}
				else
				{
					_warningEnemy[_tempI].HPRecycle(20);
				}
			}
		}
	}

	/// <summary>
	/// Repeats a 5-second cycle: 3 seconds at double move speed and five times the ornament spin,
	/// then 2 seconds at the saved values.
	/// </summary>
	private IEnumerator Enemy03HightSpeed()
	{
		while (true)
		{
			_tempSpeed = _moveSpeed;
			_tempRotSpeed = _rotSpeedA;
			_moveSpeed *= 2f;
			_rotSpeedA *= 5f;
			yield return new WaitForSeconds(3f);
			_moveSpeed = _tempSpeed;
			_rotSpeedA = _tempRotSpeed;
			yield return new WaitForSeconds(2f);
		}
	}

	/// <summary>
	/// Heals itself by a tenth of its max hp every second.
	/// </summary>
	private IEnumerator Enemy06HpRecycle()
	{
		while (true)
		{
			yield return new WaitForSeconds(1f);
			HPRecycle(10);
		}
	}

	/// <summary>
	/// After 5 seconds it stops and hides the body collider so it takes no hits, and plays the
	/// skill animation for 3 seconds. Then it restores itself and spawns a same-size copy with the
	/// current hp. The copy's Set starts this coroutine again, so the copy splits in turn.
	/// </summary>
	private IEnumerator Enemy07Split()
	{
		yield return new WaitForSeconds(5f);
		_tempSpeed = _moveSpeed;
		_moveSpeed = 0f;
		_bodyCollider.gameObject.SetActive(false);
		_animator_skill.enabled = true;
		yield return new WaitForSeconds(3f);
		_bodyCollider.gameObject.SetActive(true);
		_animator_skill.enabled = false;
		_moveSpeed = _tempSpeed;
		LevelManager.Instance.AddEnemyTotalCount(_bigLv);
		EnemyManager.Instance.Create(_type, transform.position, _bigLv, _hp, EnemyManager.Instance.GetRandomDirection(true));
	}

	/// <summary>
	/// Recycles at once; the yield only makes this usable with StartCoroutine.
	/// </summary>
	private IEnumerator Enemy08Bomb()
	{
		EnemyManager.Instance.Recycle(this);
		yield return new WaitForSeconds(0f);
	}

	private IEnumerator Enemy09Star()
	{
		yield return new WaitForSeconds(2f);
		_starEnable = true;
	}

	/// <summary>
	/// Every 2 seconds spawns two size-1 enemies with a tenth of the max hp. Set does not start
	/// this coroutine for size 1, so the spawns do not split further.
	/// </summary>
	private IEnumerator Enemy11Split()
	{
		while (true)
		{
			yield return new WaitForSeconds(2f);
			for (int i = 0; i < 2; i++)
			{
				LevelManager.Instance.AddEnemyTotalCount(1);
				EnemyManager.Instance.Create(_type, transform.position, 1, _maxHp / 10, EnemyManager.Instance.GetRandomDirection(true));
			}
		}
	}

	/// <summary>
	/// Compares hp with multiples of player attack: over 100 gives 5, over 80 gives 4, over 50
	/// gives 3, over 20 gives 2, otherwise 1. For example, with attack 10 an hp of 600 gives 3.
	/// </summary>
	private int CheckColorLv(BigInteger p_hp)
	{
		int result = 1;
		BigInteger atk = LevelManager.Instance.player_atk;
		if (p_hp > atk * 100)
		{
			result = 5;
		}
		else if (p_hp > atk * 80)
		{
			result = 4;
		}
		else if (p_hp > atk * 50)
		{
			result = 3;
		}
		else if (p_hp > atk * 20)
		{
			result = 2;
		}
		return result;
	}

	private void SetColor(BigInteger p_hp)
	{
		for (int i = 0; i < _bodys.Count; i++)
		{
			_bodys[i].gameObject.SetActive(false);
		}
		_colorLv = CheckColorLv(_hp);
		_bodys[_colorLv - 1].gameObject.SetActive(true);
	}

	/// <summary>
	/// The sprite changes only when the colour level changes.
	/// </summary>
	private void SetHp(BigInteger p_hp)
	{
		_hp = p_hp;
		_text.text = God.Instance.BigIntToString(_hp);
		if (_colorLv != CheckColorLv(_hp))
		{
			SetColor(_hp);
		}
	}

	/// <summary>
	/// Size scales base speed 3 (7 for Enemy04, which ignores the size multipliers). For example,
	/// size 3 gives 3 × 0.6 = 1.8 at scale 0.6. An hp of zero or less becomes 1.
	/// </summary>
	public void Set(EnemyType p_type, int p_bigLv, BigInteger p_hp, Vector3 p_direction, int p_layer)
	{
		blackHole = null;
		_type = p_type;
		// A null _bodyP marks an object that has not been initialized.
		if (_bodyP == null)
		{
			Init(p_layer);
		}
		_moveSpeed = 3f;
		_rotSpeedB = 0f;
		rotSpeedA = 100f;
		_rotSpeedA = rotSpeedA;
		switch (_type)
		{
		case EnemyType.Enemy03:
			rotSpeedB = 50f;
			_rotSpeedB = rotSpeedB;
			break;
		case EnemyType.Enemy04:
			_moveSpeed = 7f;
			break;
		case EnemyType.Enemy06:
			rotSpeedB = 50f;
			_rotSpeedB = rotSpeedB;
			break;
		case EnemyType.Enemy10:
			rotSpeedB = -100f;
			_rotSpeedB = rotSpeedB;
			break;
		case EnemyType.Enemy11:
			rotSpeedA = 0f;
			_rotSpeedA = rotSpeedA;
			rotSpeedB = 0f;
			_rotSpeedB = rotSpeedB;
			break;
		}
		// 0 never equals a CheckColorLv result, so SetHp always chooses a sprite here.
		_colorLv = 0;
		if (p_hp <= 0)
		{
			p_hp = 1;
		}
		_maxHp = p_hp;
		SetHp(p_hp);
		_bigLv = p_bigLv;
		float scale = 1f;
		switch (_bigLv)
		{
		case 1:
			scale = 0.42f;
			_moveSpeed *= 1f;
			break;
		case 2:
			scale = 0.5f;
			if (_type != EnemyType.Enemy04)
			{
				_moveSpeed *= 0.7f;
			}
			break;
		case 3:
			scale = 0.6f;
			if (_type != EnemyType.Enemy04)
			{
				_moveSpeed *= 0.6f;
			}
			break;
		case 4:
			scale = 0.7f;
			if (_type != EnemyType.Enemy04)
			{
				_moveSpeed *= 0.5f;
			}
			break;
		case 5:
			scale = 1f;
			if (_type != EnemyType.Enemy04)
			{
				_moveSpeed *= 0.42f;
			}
			break;
		}
		transform.localScale = new Vector3(scale, scale, 1f);
		_moveSpeedRecord = _moveSpeed;
		// OnDisable zeroes the direction, so a recycled enemy takes the new one.
		if (_direction == Vector3.zero)
		{
			_direction = p_direction;
		}
		switch (_type)
		{
		case EnemyType.Enemy02:
			StartCoroutine(Enemy02HpRecycle());
			break;
		case EnemyType.Enemy03:
			StartCoroutine(Enemy03HightSpeed());
			break;
		case EnemyType.Enemy06:
			StartCoroutine(Enemy06HpRecycle());
			break;
		case EnemyType.Enemy07:
			StartCoroutine(Enemy07Split());
			break;
		case EnemyType.Enemy09:
			StartCoroutine(Enemy09Star());
			break;
		case EnemyType.Enemy11:
			if (_bigLv != 1)
			{
				StartCoroutine(Enemy11Split());
			}
			break;
		}
	}

	private void OnDisable()
	{
		_direction = Vector3.zero;
		_enemys_connect.Clear();
		_starEnable = false;
		// Ends every type coroutine, including the endless loops.
		StopAllCoroutines();
	}

	private void Update()
	{
		// Free movement. Left, right and top bounds force the direction's sign. Falling 2 units
		// below the bottom wraps the enemy to 2 units above the top.
		if (transform.parent == null)
		{
			if (t_followCache != null)
			{
				t_followCache = null;
			}
			if (transform.position.x < God.Instance.MIN_WORLD.x)
			{
				_direction.x = Mathf.Abs(_direction.x);
			}
			if (transform.position.x > God.Instance.MAX_WORLD.x)
			{
				_direction.x = -Mathf.Abs(_direction.x);
			}
			if (transform.position.y > God.Instance.MAX_WORLD.y)
			{
				_direction.y = -Mathf.Abs(_direction.y);
			}
			transform.Translate(_direction * _moveSpeed * Time.deltaTime);
			if (transform.position.y < God.Instance.MIN_WORLD.y - 2f)
			{
				transform.SetPositionY(God.Instance.MAX_WORLD.y + 2f);
			}
			_ornament.Rotate(Vector3.forward * _rotSpeedA * Time.deltaTime);
			if (_rotSpeedB != 0f)
			{
				_bodyP.Rotate(Vector3.forward * _rotSpeedB * Time.deltaTime);
			}
			// Steering runs after the move. A black hole overrides everything; otherwise Enemy10
			// homes on the player only while _player is set by its warning radius.
			if (blackHole != null)
			{
				_direction = Vector3.Normalize(blackHole.position - transform.position);
			}
			else if (_type == EnemyType.Enemy10 && _player != null)
			{
				_direction = Vector3.Normalize(_player.transform.position - transform.position);
			}
		}
		else if (followTarget != null)
		{
			if (t_followCache == null)
			{
				t_followCache = _bodyCollider.GetComponent<CircleCollider2D>();
			}
			// Places the enemy on the point's up axis, offset by its collider radius times its
			// world scale. For example, 0.5 × 0.6 puts it 0.3 units out.
			transform.position = followTarget.position + followTarget.up * t_followCache.radius * transform.lossyScale.x;
		}
	}

	/// <summary>
	/// Invoked 0.1 seconds after the latest hit to end the hit animation and restore speed.
	/// </summary>
	private void DisAnimator()
	{
		_animator.enabled = false;
		_moveSpeed = _moveSpeedRecord;
	}

	private void BodyOnTriggerEnter2D(Collider2D c)
	{
		// A dead enemy ignores further contacts.
		if (_hp <= 0)
		{
			return;
		}
		if (c.name.Contains(NAME_PLAYER_BULLET))
		{
			bool releaseBullet = true;
			if (c.name.Contains("WuQiBullet"))
			{
				// The weapon bullet's damage is the atk of the config looked up from the selected
				// FUWUQI_POOL entry. The name suffix picks the variant.
				FuWuQiProperty fuWuQiProperty = GameDataManager.Instance.gameData.FUWUQI_POOL[GameDataManager.Instance.gameData.FUWUQI_ID];
				ConfigFuWuQi configWuQi = PlayerManager.Instance.GetConfigWuQi(fuWuQiProperty.PROPERTY_TYPE, fuWuQiProperty.PROPERTY_ATK_LV);
				BigInteger hurt = new BigInteger(configWuQi.atk);
				if (c.name.Contains("001"))
				{
					releaseBullet = false;
					Hurt(hurt);
					// Bullet 001 is not released, and it turns the enemy's vertical direction
					// upward.
					_direction.y = Mathf.Abs(_direction.y);
				}
				else if (c.name.Contains("002"))
				{
					EffectManager.Instance.Play("WuQi002Bomb", c.transform.position + new Vector3(UnityEngine.Random.Range(-0.2f, 0.2f), UnityEngine.Random.Range(0f, 0.4f), 0f));
					AudioManager.Instance.Play("WuQi002Bomb", null);
					Hurt(hurt);
				}
				else if (c.name.Contains("003"))
				{
					AudioManager.Instance.Play("Sound_biubiulaser", null, 0.1f);
					Hurt(hurt);
				}
				else if (c.name.Contains("004"))
				{
					Hurt(hurt);
				}
				else if (c.name.Contains("005"))
				{
					AudioManager.Instance.Play("Sound_Novafire1");
					EffectManager.Instance.Play("WuQi005Bomb", c.transform.position + new Vector3(UnityEngine.Random.Range(-0.2f, 0.2f), UnityEngine.Random.Range(0f, 0.4f), 0f));
					Hurt(hurt);
				}
				else if (c.name.Contains("006"))
				{
					// With releaseBullet false the bullet is not released on contact and can pass through.
					AudioManager.Instance.Play("Sound_spinportal");
					releaseBullet = false;
				}
			}
			else
			{
				// Ordinary bullets deal the player's attack.
				Hurt(LevelManager.Instance.player_atk);
				if (c.transform.position != Vector3.zero)
				{
					EffectManager.Instance.Play("MagicSwordHitBlue", c.transform.position + new Vector3(UnityEngine.Random.Range(-0.1f, 0.1f), UnityEngine.Random.Range(0f, 0.2f), 0f));
				}
			}
			UbhBullet bullet = c.transform.GetComponentInParent<UbhBullet>();
			if (bullet != null && releaseBullet)
			{
				UbhSingletonMonoBehavior<UbhObjectPool>.instance.ReleaseBullet(bullet, false);
			}
			AudioManager.Instance.Play("Laser_Shoot2_", null, 0.1f);
			if (!_animator.enabled)
			{
				_animator.enabled = true;
			}
			// Slows to 70% of the recorded speed; for example, 1.8 becomes 1.26.
			_moveSpeed = _moveSpeedRecord * 0.7f;
			// Cancelling the pending call restarts the 0.1-second timer on every hit.
			if (IsInvoking("DisAnimator"))
			{
				CancelInvoke("DisAnimator");
			}
			Invoke("DisAnimator", 0.1f);
		}
		// Checked for any collider, bullet or not, and uses the same sign forcing as Update.
		if (c.name.Contains(God.Instance.BORDER_LEFT))
		{
			_direction.Set(Mathf.Abs(_direction.x), _direction.y, _direction.z);
		}
		else if (c.name.Contains(God.Instance.BORDER_RIGHT))
		{
			_direction.Set(-Mathf.Abs(_direction.x), _direction.y, _direction.z);
		}
		else if (c.name.Contains(God.Instance.BORDER_UP))
		{
			_direction.Set(_direction.x, -Mathf.Abs(_direction.y), _direction.z);
		}
	}
}

/*
 * Scrolls a stack of background sprites and five drifting decoration chips downward each frame.
 * Start gathers every child SpriteRenderer as a scrolling strip, sets a lower limit 15.5 units
 * under the first strip and a return marker at the last strip's position, and spawns the chips
 * from a prefab. Update moves each strip down and sends it back to the marker once it passes the
 * limit, while chips fall at twice the speed and respawn at the top.
 */
using UnityEngine;

public class BgManager : MonoBehaviour
{
    private static BgManager _instance;
    public static BgManager Instance
    {
        get
        {
            return _instance;
        }
    }

    private float _moveSpeed = 1;
    private float _bgDownPos;
    private Transform _bgUpPos;
    private Transform[] _bgs;
    /// <summary>
    /// Fixed at five chips; Start fills every slot and Update reads every slot.
    /// </summary>
    private Transform[] _bgChips=new Transform[5];

    private SpriteRenderer[] _bgSprites;

    private void Start()
    {
        _bgSprites = transform.GetComponentsInChildren<SpriteRenderer>();
        _bgs = new Transform[_bgSprites.Length];
        for (int i = 0; i < _bgSprites.Length; i++)
        {
            _bgs[i] = _bgSprites[i].transform;
        }
        // Example: a first strip at y 0 gives a limit of -15.5; the child order from
        // GetComponentsInChildren decides which strips count as first and last.
        _bgDownPos = _bgs[0].position.y - 15.5f;
        _bgUpPos = new GameObject("UpPos").transform;
        _bgUpPos.position = _bgs[_bgs.Length - 1].position;

        for (int i = 0; i < _bgChips.Length; i++)
        {
            _bgChips[i] = Instantiate(Resources.Load("Prefabs/bgChip") as GameObject).GetComponent<Transform>();
            float _scaleValue = Random.Range(0.2f, 0.8f);
            _bgChips[i].localScale = new Vector3(_scaleValue, _scaleValue, _scaleValue);
            // Unity's integer Random.Range excludes the upper bound, so x is -5 to 4 and y is -12
            // to 11.
            _bgChips[i].position = new Vector3(Random.Range(-5, 5), Random.Range(-12, 12), 1);
            iTween.RotateTo(_bgChips[i].gameObject, iTween.Hash(
                "easetype", iTween.EaseType.linear,
                "looptype", iTween.LoopType.loop,
                "rotation", new Vector3(720, 720, 720),"time",Random.Range(5,20)));
        }
    }

    private int _tempI;

    private void Update()
    {
        _tempI = 0;
        while (_tempI<_bgs.Length)
        {
            if (_bgs[_tempI].position.y < _bgDownPos)
            {
                // Placed one frame's step under the marker, because this frame skips the Translate
                // in the else branch.
                _bgs[_tempI].SetPositionY(_bgUpPos.position.y - _moveSpeed * Time.deltaTime);
            }
            else
            {
                _bgs[_tempI].Translate(Vector3.down * _moveSpeed * Time.deltaTime);
            }
            _tempI++;
        }

        _tempI = 0;
        while(_tempI<_bgChips.Length)
        {
            if(_bgChips[_tempI].position.y<-12)
            {
                _bgChips[_tempI].SetPositionY(12);
                float _scaleValue = Random.Range(0.2f, 0.8f);
                _bgChips[_tempI].localScale = new Vector3(_scaleValue, _scaleValue, _scaleValue);
                // A recycled chip comes back at the top, at a new x.
                _bgChips[_tempI].position = new Vector3(Random.Range(-5, 5), 12, 1);
            }
            else
            {
                _bgChips[_tempI].Translate(Vector3.down*_moveSpeed*2*Time.deltaTime,Space.World);
            }
            _tempI++;
        }
    }
}

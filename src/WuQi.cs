/*
 * Abstract base for helper weapons: subclasses implement WuQiActive and run firing loops gated by
 * activeState, while Update eases the weapon toward followtarget.
 */
using UnityEngine;

public abstract class WuQi : MonoBehaviour
{
    protected bool activeState;

    public Transform followtarget;
    private float _speed = 20;
    protected float _fireCD = 1f;

    public abstract void WuQiActive(bool p_active);

    protected void Update()
    {
        if (followtarget != null)
        {
            // At 60 fps about a third of the remaining gap closes each frame; frames of 0.05 s or
            // longer snap to the target.
            transform.position = Vector3.Lerp(transform.position, followtarget.position, _speed * Time.deltaTime);
        }
    }
}

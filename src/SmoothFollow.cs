/*
 * A component with no fields or behaviour.
 */
using UnityEngine;

public class SmoothFollow : MonoBehaviour
{

}

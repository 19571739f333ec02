using UnityEngine;

/// <summary>
/// Overlay shown when the finger is lifted mid-level; it holds the game while it is shown.
/// </summary>
public class View_gameBlack : MonoBehaviour
{
    void OnEnable()
    {
        Time.timeScale = 0;
    }

    void OnDisable()
    {
        Time.timeScale = 1;
    }
}

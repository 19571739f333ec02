/*
 * Fills the Text on the same object with the string God.Instance.GetString returns for id, on
 * Start and each time the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>  用于界面上动态更改文字，使能时自动调用刷新  </summary>
public class StringEnable : MonoBehaviour
{
    /// <summary>  字符串id  </summary>
    public int id;
    Text _text;

    void Start()
    {
        UpdateString();
    }

    void OnEnable()
    {
        UpdateString();
    }

    // 更明文本
    void UpdateString()
    {
        if (_text == null)
        {
            _text = transform.GetComponent<Text>();
        }
        // If God does not exist yet the text is left as it is, and the Start call then gives the
        // text a second chance to load.
        if (!God.Instance)
        {
            return;
        }

        _text.text = God.Instance.GetString(id);
    }
}

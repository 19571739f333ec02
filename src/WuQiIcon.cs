/*
 * Sets the child Image's sprite for a weapon type. Each type's sprite is loaded from Resources
 * under Image/ once and kept in a static dictionary that every icon shares.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class WuQiIcon : MonoBehaviour
{
    /// <summary>
    /// Keyed by the enum's int value, with entries never removed, so loaded sprites stay referenced
    /// for the rest of the run.
    /// </summary>
    private static Dictionary<int, Sprite> _iconCache = new Dictionary<int, Sprite>();
    private Image _icon;

    public void SetIcon(WuQiType p_type)
    {
        if (_icon == null)
        {
            // GetComponentInChildren also checks this object itself; the result is cached, and if
            // no Image is found the method does nothing.
            _icon = transform.GetComponentInChildren<Image>();
        }

        if (_icon != null)
        {
            if (!_iconCache.ContainsKey((int)p_type))
            {
                string p = string.Empty;

                // Types WuQI01 through WuQI10 map to the file names f1 through f10.
                switch (p_type)
                {
                    case WuQiType.WuQI01:
                        p = "f1";
                        break;
                    case WuQiType.WuQI02:
                        p = "f2";
                        break;
                    case WuQiType.WuQI03:
                        p = "f3";
                        break;
                    case WuQiType.WuQI04:
                        p = "f4";
                        break;
                    case WuQiType.WuQI05:
                        p = "f5";
                        break;
                    case WuQiType.WuQI06:
                        p = "f6";
                        break;
                    case WuQiType.WuQI07:
                        p = "f7";
                        break;
                    case WuQiType.WuQI08:
                        p = "f8";
                        break;
                    case WuQiType.WuQI09:
                        p = "f9";
                        break;
                    case WuQiType.WuQI10:
                        p = "f10";
                        break;
                }

                // Whatever the load returns is stored, including null when no Sprite is found, so
                // each type is loaded at most once.
                _iconCache.Add((int)p_type, Resources.Load("Image/" + p, typeof(Sprite)) as Sprite);
            }

            _icon.sprite = _iconCache[(int)p_type];
        }
    }
}

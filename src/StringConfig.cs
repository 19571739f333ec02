/*
 * Holds one text entry keyed by id, with Chinese and English strings.
 */
using UnityEngine;

public class StringConfig
{
    public int id;
    public string chinese_text;
    public string english_text;
}

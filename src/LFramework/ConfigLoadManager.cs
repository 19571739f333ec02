/*
 * Reads tab-separated config tables from Resources/Config, one file per row class and named after
 * it, and fills a new object of that class for each data line by matching header names to public
 * fields through reflection. LoadLocalConfig creates and fills the six table managers held in the
 * static fields. Each manager calls Load for its own class, so LoadLocalConfig must run before any
 * of them is read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

namespace LFramework
{
    /// <summary>
    /// 配置表加载（Resources/Config下以类名命名的制表符分隔文本）
    /// </summary>
    public static class ConfigLoadManager
    {
        public static StringConfigManager stringConfig;
        public static PlayerConfigManager playerConfig;
        public static LevelConfigManager levelConfig;
        public static GoldConfigManager goldConfig;
        public static armsConfigManager armsConfigM;
        public static limitConfigManager limitConfigM;

        /// <summary> 加载本地配置 </summary>
        public static void LoadLocalConfig()
        {
            stringConfig = new StringConfigManager();
            stringConfig.LoadData();
            playerConfig = new PlayerConfigManager();
            playerConfig.LoadData();
            levelConfig = new LevelConfigManager();
            levelConfig.LoadData();
            goldConfig = new GoldConfigManager();
            goldConfig.LoadData();
            armsConfigM = new armsConfigManager();
            armsConfigM.LoadData();
            limitConfigM = new limitConfigManager();
            limitConfigM.LoadData();
        }

        /// <summary> 读取表：第一行是字段名，之后每行一条数据 </summary>
        public static List<T> Load<T>() where T : new()
        {
            List<T> list = new List<T>();
            TextAsset asset = Resources.Load("Config/" + typeof(T).Name) as TextAsset;
            if (asset == null)
            {
                Debug.LogError("Config not found: " + typeof(T).Name);
                return list;
            }
            // Carriage returns are removed first, so Windows line ends leave no stray \r in the
            // last cell of each row.
            string[] lines = asset.text.Replace("\r", "").Split('\n');
            // The header row names a field for each column. A header with no matching public field
            // is skipped on every row, and a row shorter than the header leaves its missing fields
            // at their defaults.
            string[] names = lines[0].Split('\t');
            for (int i = 1; i < lines.Length; i++)
            {
                // Whitespace-only lines, such as the one after a trailing newline, make no row.
                if (lines[i].Trim().Length == 0) continue;
                string[] cells = lines[i].Split('\t');
                T row = new T();
                for (int j = 0; j < names.Length && j < cells.Length; j++)
                {
                    FieldInfo f = typeof(T).GetField(names[j].Trim());
                    if (f == null) continue;
                    f.SetValue(row, Parse(cells[j], f.FieldType));
                }
                list.Add(row);
            }
            return list;
        }

        static object Parse(string s, Type t)
        {
            // 文本保留首尾空格（如"复活倒计时 "）
            if (t == typeof(string)) return s;
            s = s.Trim();
            // An empty non-string cell gives the type's default value, for example 0 for int or
            // long.
            if (s.Length == 0) return Activator.CreateInstance(t);
            if (t == typeof(int)) return int.Parse(s, CultureInfo.InvariantCulture);
            if (t == typeof(long)) return long.Parse(s, CultureInfo.InvariantCulture);
            // The invariant culture keeps "1.5" a float on devices whose locale uses a decimal
            // comma; a malformed number throws and stops the whole load.
            if (t == typeof(float)) return float.Parse(s, CultureInfo.InvariantCulture);
            return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
        }
    }
}

// Stand-in for Unity's runtime services (UnityEngine): screen, camera, application and device
// facts, saved settings and the log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// A fixed portrait size of 1080 by 1920, while Unity reports the size of the current
        /// window or display.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }

    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5;

        static Camera _main;

        /// <summary> The first active camera tagged MainCamera. </summary>
        public static Camera main
        {
            get
            {
                // The camera's enabled flag is not checked, so a disabled Camera can be returned,
                // unlike Unity, which returns only an enabled one.
                if (_main == null || !_main.gameObject.activeInHierarchy || _main.gameObject.tag != "MainCamera")
                    _main = Scene.objects.Where(o => !o.destroyed && o.tag == "MainCamera" && o.activeInHierarchy)
                        .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
                return _main;
            }
        }

        /// <summary> Orthographic: viewport (0,0)-(1,1) spans the view; z is the distance from the camera. </summary>
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            // Every camera is treated as orthographic and its rotation is ignored, unlike Unity,
            // which uses the camera's full projection and orientation.
            float half = orthographicSize, aspect = (float)Screen.width / Screen.height;
            Vector3 p = transform.position;
            return new Vector3(p.x + (v.x * 2 - 1) * half * aspect, p.y + (v.y * 2 - 1) * half, p.z + v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            return ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
        }
    }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

    public static class Application
    {
        /// <summary> A desktop player unless the host or a test says otherwise. </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static bool isEditor { get { return false; } }
        public static int targetFrameRate { get; set; }
        public static bool runInBackground { get; set; }

        /// <summary> Outside the checkout (or in GAME_DATA_DIR), the same from run to run. </summary>
        static string Folder(string name)
        {
            string root = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
            if (string.IsNullOrEmpty(root))
                root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "ShooterScripts");
            string dir = Path.Combine(root, name);
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static string dataPath { get { return Folder("Data"); } }
        public static string persistentDataPath { get { return Folder("Persistent"); } }

        public static void Quit() { Engine.quitRequested = true; }
    }

    public static class SystemInfo
    {
        static string _id;

        /// <summary> Stable on one machine: a hash of its machine id, or of its name. </summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (_id == null)
                {
                    string seed = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
                    _id = Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(seed))).ToLowerInvariant();
                }
                return _id;
            }
        }
    }

    /// <summary> Kept as key=value lines in PlayerPrefs.txt under persistentDataPath. </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> _values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, int> Values
        {
            get
            {
                if (_values == null)
                {
                    _values = new Dictionary<string, int>();
                    if (File.Exists(FilePath))
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            int eq = line.LastIndexOf('=');
                            if (eq > 0 && int.TryParse(line.Substring(eq + 1), out int v)) _values[line.Substring(0, eq)] = v;
                        }
                }
                return _values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out int v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            File.WriteAllLines(FilePath, _values.Select(p => p.Key + "=" + p.Value));
        }

        internal static void Reset() { _values = null; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        /// <summary>
        /// Prints exactly as Log does, where Unity marks the message as an error.
        /// </summary>
        public static void LogError(object message) { Console.WriteLine(message); }
    }
}

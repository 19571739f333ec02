// Stand-in for Unity's data-only parts (UnityEngine): they hold their values; nothing is drawn or
// played. Also the 2D colliders that Physics2D (Engine.cs) tests for overlap.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        internal int id;
        public bool isTrigger;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    /// <summary> A 3D collider: only named by a 3D trigger message that no 2D game receives. </summary>
    public class Collider : Component { }

    public class Sprite : Object { }

    public class TextAsset : Object
    {
        public string text;
    }

    public class AudioClip : Object
    {
        /// <summary> Seconds, read from the .wav header. </summary>
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        public float spatialBlend;
        public float maxDistance = 500;
        public bool isPlaying;

        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
    }

    public class ParticleSystem : Component
    {
        public float duration = 1;
        public bool isPlaying;

        public void Play(bool withChildren) { isPlaying = true; }
        public void Stop(bool withChildren) { isPlaying = false; }
    }

    public class SpriteRenderer : Component
    {
        public int sortingOrder;
        public Color color = new Color(1, 1, 1, 1);
        public Sprite sprite;
    }

    public class LineRenderer : Component
    {
        public Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) { _bools[name] = value; }
        public bool GetBool(string name) { return _bools.TryGetValue(name, out bool v) && v; }
    }

    public class Canvas : Behaviour
    {
        public int sortingOrder;
    }
}

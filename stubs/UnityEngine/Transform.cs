// Stand-in for Unity's Transform and RectTransform (UnityEngine): the object tree with local and
// world position, scale and rotation. Rotation is 2D: only the angle about z turns positions and
// directions; x and y angles are kept as values.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 _localPosition;
        Vector3 _localScale = Vector3.one;
        Vector3 _localEuler;

        internal Transform() { }

        public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
        public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }

        public Vector3 position
        {
            get { return parentTransform == null ? _localPosition : parentTransform.TransformPoint(_localPosition); }
            set { _localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        internal float worldAngle { get { return _localEuler.z + (parentTransform == null ? 0 : parentTransform.worldAngle); } }

        public Vector3 eulerAngles
        {
            get { return new Vector3(_localEuler.x, _localEuler.y, Mathf.Repeat(worldAngle, 360)); }
            set { _localEuler = new Vector3(value.x, value.y, value.z - (parentTransform == null ? 0 : parentTransform.worldAngle)); }
        }

        public Vector3 lossyScale
        {
            get { return parentTransform == null ? _localScale : Mul(parentTransform.lossyScale, _localScale); }
        }

        public Vector3 up { get { return Turn(worldAngle, Vector3.up); } }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        /// <summary> As Unity's parent setter: the world position, angle and scale stay. </summary>
        public void SetParent(Transform p)
        {
            if (ReferenceEquals(p, parentTransform)) return;
            Vector3 wp = position, ws = lossyScale;
            float wa = worldAngle;
            bool was = gameObject.activeInHierarchy;
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = p;
            if (p != null) p.children.Add(this);
            _localEuler.z = wa - (p == null ? 0 : p.worldAngle);
            _localScale = p == null ? ws : Div(ws, p.lossyScale);
            position = wp;
            if (gameObject.inScene && was != gameObject.activeInHierarchy) Scene.Propagate(gameObject, !was);
        }

        public int childCount { get { return children.Count; } }
        /// <summary>
        /// An index out of range throws the list's ArgumentOutOfRangeException here, where Unity
        /// throws a UnityException for a child out of bounds.
        /// </summary>
        public Transform GetChild(int index) { return children[index]; }

        /// <summary> A path of child names split by '/', inactive children included. </summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.Find(c => !c.destroyed && c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public void Rotate(Vector3 eulers) { _localEuler += eulers; }

        public void Translate(Vector3 translation) { Translate(translation, Space.Self); }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.World ? translation : Turn(worldAngle, translation);
        }

        internal Vector3 TransformPoint(Vector3 p)
        {
            Vector3 q = _localPosition + Turn(_localEuler.z, Mul(_localScale, p));
            return parentTransform == null ? q : parentTransform.TransformPoint(q);
        }

        internal Vector3 InverseTransformPoint(Vector3 w)
        {
            Vector3 q = parentTransform == null ? w : parentTransform.InverseTransformPoint(w);
            return Div(Turn(-_localEuler.z, q - _localPosition), _localScale);
        }

        internal virtual void CopyFrom(Transform src)
        {
            _localPosition = src._localPosition;
            _localScale = src._localScale;
            _localEuler = src._localEuler;
        }

        internal void SetLocal(Vector3 pos, Vector3 euler, Vector3 scale)
        {
            _localPosition = pos;
            _localEuler = euler;
            _localScale = scale;
        }

        static Vector3 Turn(float degrees, Vector3 v)
        {
            double r = degrees * Math.PI / 180;
            float c = (float)Math.Cos(r), s = (float)Math.Sin(r);
            return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
        }

        static Vector3 Mul(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
        static Vector3 Div(Vector3 a, Vector3 b) { return new Vector3(Div(a.x, b.x), Div(a.y, b.y), Div(a.z, b.z)); }
        static float Div(float a, float b) { return b == 0 ? 0 : a / b; }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        /// <summary> Anchors are not modelled: the anchored position is the local x and y. </summary>
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        internal override void CopyFrom(Transform src)
        {
            base.CopyFrom(src);
            sizeDelta = ((RectTransform)src).sizeDelta;
        }
    }
}

// Stand-in for Unity's UnityEngine.Transform, RectTransform and Space (no engine here): the hierarchy and the local and
// world pose; every GameObject's transform is a RectTransform whose anchoredPosition and sizeDelta are plain stored values.
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum Space
    {
        World = 0,
        Self = 1
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get { return parentTransform; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            // In this stub an index out of range throws ArgumentOutOfRangeException from the list,
            // where Unity throws a UnityException.
            return children[index];
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.PointToWorld(localPosition); }
            set { localPosition = parentTransform == null ? value : parentTransform.PointToLocal(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
        }

        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self)
        {
            Quaternion q = Quaternion.Euler(xAngle, yAngle, zAngle);
            if (relativeTo == Space.Self)
            {
                localRotation = localRotation * q;
            }
            else
            {
                rotation = q * rotation;
            }
        }

        // A direct child by name, or a path of names "a/b"; inactive children count.
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.children)
                {
                    if (c.name == part)
                    {
                        next = c;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                t = next;
            }
            return t;
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        // The object moves into its new parent's scene; without a parent it stays a root of the scene it was in.
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, parentTransform))
            {
                return;
            }
            GameObject go = gameObject;
            bool wasAwake = go.IsLive && go.activeInHierarchy;
            SceneData scene = go.RootScene;
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = LossyScale();
            Attach(p);
            if (p == null)
            {
                go.sceneData = scene;
            }
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                localScale = p == null ? scale : Divide(scale, p.LossyScale());
            }
            bool isAwake = go.IsLive && go.activeInHierarchy;
            if (!wasAwake && isAwake)
            {
                Lifecycle.Activate(go);
            }
            else if (wasAwake && !isAwake)
            {
                Lifecycle.Deactivate(go);
            }
        }

        // Changes only the links, no pose or lifecycle.
        internal void Attach(Transform p)
        {
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            parentTransform = p;
            if (p != null)
            {
                p.children.Add(this);
            }
        }

        internal Vector3 PointToWorld(Vector3 p)
        {
            Vector3 inParent = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parentTransform == null ? inParent : parentTransform.PointToWorld(inParent);
        }

        internal Vector3 PointToLocal(Vector3 p)
        {
            Vector3 inParent = parentTransform == null ? p : parentTransform.PointToLocal(p);
            return Divide(Quaternion.Inverse(localRotation) * (inParent - localPosition), localScale);
        }

        internal Vector3 LossyScale()
        {
            return parentTransform == null ? localScale : Vector3.Scale(parentTransform.LossyScale(), localScale);
        }

        private static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
        }
    }

    public sealed class RectTransform : Transform
    {
        /// <summary>
        /// In this stub it is stored apart from the pose, so setting it never moves localPosition
        /// or position. In Unity, anchoredPosition is the rect's position against its anchors, and
        /// setting it moves the object.
        /// </summary>
        public Vector2 anchoredPosition { get; set; }
        public Vector2 sizeDelta { get; set; }
    }
}

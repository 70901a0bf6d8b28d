// Stand-in for the Unity engine's Transform: the parent and children of the hierarchy and the
// plain local position, rotation and scale that the scripts read and write (no matrices: a world
// position is the sum of the local positions up the hierarchy).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal List<Transform> children = new List<Transform>();
        Transform _parent;

        public Vector3 localPosition;
        public Vector3 localEulerAngles;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value); }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.position + localPosition; }
            set { localPosition = _parent == null ? value : value - _parent.position; }
        }

        public void SetParent(Transform newParent)
        {
            SetParent(newParent, true);
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            bool before = gameObject.activeInHierarchy;
            if (_parent != null)
            {
                _parent.children.Remove(this);
            }
            else
            {
                Engine.roots.Remove(gameObject);
            }
            _parent = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
            }
            else if (!destroyed)
            {
                Engine.roots.Add(gameObject);
            }
            if (before != gameObject.activeInHierarchy)
            {
                gameObject.Propagate(!before);
            }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public int GetSiblingIndex()
        {
            return _parent == null ? Engine.roots.IndexOf(gameObject) : _parent.children.IndexOf(this);
        }

        // A path of child names below this transform, inactive children included.
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null)
                {
                    return null;
                }
            }
            return t;
        }

        public Vector3 InverseTransformDirection(Vector3 direction)
        {
            return direction;
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToList().GetEnumerator();
        }
    }
}

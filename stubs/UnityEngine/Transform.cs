// Stand-in for Unity's Transform and RectTransform: the hierarchy, sibling order and positions. World
// positions are plain sums of local positions (translation only).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        private Transform parentField;
        private readonly List<Transform> children = new List<Transform>();
        private Vector3 eulerAngles;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 localEulerAngles
        {
            get { return new Vector3(Mathf.Repeat(eulerAngles.x, 360f), Mathf.Repeat(eulerAngles.y, 360f), Mathf.Repeat(eulerAngles.z, 360f)); }
            set { eulerAngles = value; }
        }

        public Vector3 position
        {
            get { return parentField == null ? localPosition : parentField.position + localPosition; }
            set { localPosition = parentField == null ? value : value - parentField.position; }
        }

        public Transform parent => parentField;

        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Attach(newParent, worldPositionStays);
            gameObject.RefreshActive();
        }

        internal void Attach(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;

            if (parentField != null)
                parentField.children.Remove(this);

            parentField = newParent;

            if (newParent != null)
                newParent.children.Add(this);

            // Only the world position is kept here; Unity's SetParent with worldPositionStays also
            // keeps world rotation and scale.
            if (worldPositionStays)
                position = world;
        }

        /// <summary>
        /// A root transform reports index 0, and SetSiblingIndex ignores it; Unity orders root
        /// objects among the scene's roots.
        /// </summary>
        public int GetSiblingIndex()
        {
            return parentField == null ? 0 : parentField.children.IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            if (parentField == null)
                return;

            parentField.children.Remove(this);
            parentField.children.Insert(Mathf.Clamp(index, 0, parentField.children.Count), this);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        /// <summary>
        /// Only this transform's position is subtracted; Unity also undoes its rotation and scale.
        /// </summary>
        public Vector3 InverseTransformPoint(Vector3 point)
        {
            return point - position;
        }

        internal virtual void CopyValuesFrom(Transform source)
        {
            localPosition = source.localPosition;
            localScale = source.localScale;
            eulerAngles = source.eulerAngles;
        }

        internal void TakeHierarchyFrom(Transform source)
        {
            parentField = source.parentField;

            if (parentField != null)
                parentField.children[parentField.children.IndexOf(source)] = this;

            children.AddRange(source.children);

            foreach (Transform child in children)
                child.parentField = this;

            source.children.Clear();
            source.parentField = null;
        }
    }

    public class RectTransform : Transform
    {
        public enum Axis
        {
            Horizontal,
            Vertical
        }

        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Rect rect => new Rect(-sizeDelta.x / 2f, -sizeDelta.y / 2f, sizeDelta.x, sizeDelta.y);

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            sizeDelta = axis == Axis.Horizontal ? new Vector2(size, sizeDelta.y) : new Vector2(sizeDelta.x, size);
        }

        internal override void CopyValuesFrom(Transform source)
        {
            base.CopyValuesFrom(source);

            if (source is RectTransform rectSource)
                sizeDelta = rectSource.sizeDelta;
        }
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }
}

// Stand-in for Unity's UnityEngine.Transform (engine not available here).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        Vector3 localPos;
        Quaternion localRot = Quaternion.identity;
        Vector3 localScl = Vector3.one;

        internal Transform()
        {
        }

        internal virtual void CopyLocalFrom(Transform source)
        {
            localPos = source.localPos;
            localRot = source.localRot;
            localScl = source.localScl;
        }

        public Vector3 localPosition
        {
            get => localPos;
            set => localPos = value;
        }

        public Quaternion localRotation
        {
            get => localRot;
            set => localRot = value.normalized;
        }

        public Vector3 localScale
        {
            get => localScl;
            set => localScl = value;
        }

        public Vector3 localEulerAngles
        {
            get => localRot.eulerAngles;
            set => localRot = Quaternion.Euler(value);
        }

        public Vector3 position
        {
            get => parentTransform == null ? localPos : parentTransform.localToWorldMatrix.MultiplyPoint3x4(localPos);
            set => localPos = parentTransform == null ? value : parentTransform.worldToLocalMatrix.MultiplyPoint3x4(value);
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? localRot : parentTransform.rotation * localRot;
            set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        public Vector3 eulerAngles => rotation.eulerAngles;

        public Vector3 lossyScale => parentTransform == null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl);

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                Matrix4x4 local = Matrix4x4.TRS(localPos, localRot, localScl);
                return parentTransform == null ? local : parentTransform.localToWorldMatrix * local;
            }
        }

        public Matrix4x4 worldToLocalMatrix => localToWorldMatrix.inverse;

        public Vector3 right => rotation * Vector3.right;

        public Vector3 up
        {
            get => rotation * Vector3.up;
            set => rotation = Quaternion.FromToRotation(Vector3.up, value);
        }

        public Vector3 forward => rotation * Vector3.forward;

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value, true);
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// This loops over a copy of the children taken when it starts, while Unity's enumerator
        /// reads children by index as it goes, so reparenting during the loop behaves differently.
        /// </summary>
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0)
                    continue;
                t = t.children.Find(c => c.name == part);
                if (t == null)
                    return null;
            }
            return t;
        }

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentTransform)
                return;
            Vector3 worldPos = position, worldScale = lossyScale;
            Quaternion worldRot = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPos;
                rotation = worldRot;
                if (p != null)
                {
                    Vector3 ps = p.lossyScale;
                    worldScale = new Vector3(ps.x != 0f ? worldScale.x / ps.x : localScl.x, ps.y != 0f ? worldScale.y / ps.y : localScl.y, ps.z != 0f ? worldScale.z / ps.z : localScl.z);
                }
                localScl = worldScale;
            }
            attachedTo.UpdateRunning();
        }

        /// <summary>
        /// A root always gives 0 here, and SetSiblingIndex leaves it alone, while Unity orders root
        /// objects within the scene.
        /// </summary>
        public int GetSiblingIndex() => parentTransform == null ? 0 : parentTransform.children.IndexOf(this);

        public void SetSiblingIndex(int index)
        {
            if (parentTransform == null)
                return;
            List<Transform> list = parentTransform.children;
            list.Remove(this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }

        public void SetAsFirstSibling() => SetSiblingIndex(0);

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation)
        {
            this.position = position;
            this.rotation = rotation;
        }

        public Vector3 TransformPoint(Vector3 point) => localToWorldMatrix.MultiplyPoint3x4(point);

        public Vector3 InverseTransformPoint(Vector3 point) => worldToLocalMatrix.MultiplyPoint3x4(point);

        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            Quaternion q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self)
                localRotation = localRot * q;
            else
                rotation = q * rotation;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self) => Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo);

        public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self)
        {
            Vector3 worldAxis = relativeTo == Space.Self ? TransformDirection(axis) : axis;
            rotation = Quaternion.AngleAxis(angle, worldAxis) * rotation;
        }

        public void Translate(Vector3 translation, Space relativeTo = Space.Self)
        {
            position += relativeTo == Space.Self ? TransformDirection(translation) : translation;
        }

        public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 f = worldPosition - position;
            if (f != Vector3.zero)
                rotation = Quaternion.LookRotation(f, worldUp);
        }
    }
}

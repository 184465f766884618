// Stand-in for the Unity engine: Transform (hierarchy, local and world position, rotation and scale).
using System.Collections.Generic;

namespace UnityEngine {
	public enum Space { World, Self }

	public class Transform : Component {
		internal Transform parentRaw;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		internal Transform() { }

		public Transform parent { get => parentRaw; set => SetParent(value, true); }
		public void SetParent(Transform p) => SetParent(p, true);
		public void SetParent(Transform p, bool worldPositionStays) {
			if (ReferenceEquals(p, parentRaw)) return;
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			parentRaw?.children.Remove(this);
			parentRaw = p;
			p?.children.Add(this);
			if (worldPositionStays) {
				position = wp;
				rotation = wr;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(div(ws.x, ps.x), div(ws.y, ps.y), div(ws.z, ps.z));
			}
			EngineHost.refresh(gameObject);
		}
		static float div(float a, float b) => b == 0 ? 0 : a / b;

		public Vector3 position {
			get => parentRaw == null ? localPosition : parentRaw.TransformPoint(localPosition);
			set => localPosition = parentRaw == null ? value : parentRaw.InverseTransformPoint(value);
		}
		public Quaternion rotation {
			get => parentRaw == null ? localRotation : parentRaw.rotation * localRotation;
			set => localRotation = parentRaw == null ? value : Quaternion.Inverse(parentRaw.rotation) * value;
		}
		/// <summary>
		/// This multiplies scales component by component and ignores rotations. Unity derives
		/// lossyScale from the world matrix, so a rotated parent with unequal scale gives other
		/// values there.
		/// </summary>
		public Vector3 lossyScale => parentRaw == null ? localScale : Vector3.Scale(parentRaw.lossyScale, localScale);
		public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;

		public Vector3 TransformPoint(Vector3 p) {
			Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, p);
			return parentRaw == null ? local : parentRaw.TransformPoint(local);
		}
		public Vector3 InverseTransformPoint(Vector3 p) {
			if (parentRaw != null) p = parentRaw.InverseTransformPoint(p);
			p = Quaternion.Inverse(localRotation) * (p - localPosition);
			return new Vector3(div(p.x, localScale.x), div(p.y, localScale.y), div(p.z, localScale.z));
		}

		public void Rotate(Vector3 eulers, Space relativeTo = Space.Self) => rotateBy(Quaternion.Euler(eulers), relativeTo);
		public void Rotate(float x, float y, float z, Space relativeTo = Space.Self) => rotateBy(Quaternion.Euler(x, y, z), relativeTo);
		public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self) => rotateBy(Quaternion.AngleAxis(angle, axis), relativeTo);
		void rotateBy(Quaternion q, Space relativeTo) {
			if (relativeTo == Space.Self) localRotation = localRotation * q;
			else rotation = q * rotation;
		}

		public int childCount => children.Count;
		/// <summary>
		/// An index outside 0 to childCount - 1 throws the list's ArgumentOutOfRangeException here,
		/// where Unity throws a UnityException.
		/// </summary>
		public Transform GetChild(int index) => children[index];
		public bool IsChildOf(Transform p) => this == p || (parentRaw != null && parentRaw.IsChildOf(p));
	}
}

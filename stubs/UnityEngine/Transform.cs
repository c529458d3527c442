// Stand-in for Unity's Transform (not rebuilt): the parent/child tree with TRS maths in Unity's
// conventions (left-handed, Euler order Z, X, Y, angles read back in 0..360).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get { return parentT; } set { SetParent(value, true); } }
		public int childCount { get { return children.Count; } }
		public int GetChildCount() { return children.Count; }
		public Transform GetChild(int i) { return children[i]; }
		public Transform Find(string n)
		{
			var t = this;
			foreach (var part in n.Split('/')) { t = t.children.Find(c => c.gameObject.name == part); if (t == null) return null; }
			return t;
		}
		public Transform FindChild(string n) { return Find(n); }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 pos = position, scale = lossyScale; Quaternion rot = rotation;
			bool was = gameObject.activeInHierarchy;
			if (parentT != null) parentT.children.Remove(this);
			parentT = p;
			if (p != null) p.children.Add(this);
			if (worldPositionStays)
			{
				position = pos; rotation = rot;
				var ps = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			bool now = gameObject.activeInHierarchy;
			if (was && !now) Engine.OnDeactivated(gameObject);
			if (!was && now) Engine.OnActivated(gameObject);
		}
		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

		public Vector3 position
		{
			get { return parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
			set { localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
			set { value = Quaternion.Normalize(value); localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 TransformPoint(Vector3 p)
		{
			var v = localPosition + localRotation * Vector3.Scale(localScale, p);
			return parentT == null ? v : parentT.TransformPoint(v);
		}
		/// <summary>The world axis-aligned box around a box given in this transform's local space.</summary>
		internal Bounds WorldBox(Bounds local)
		{
			var b = new Bounds(TransformPoint(local.center), Vector3.zero);
			for (int i = 0; i < 8; i++)
				b.Encapsulate(TransformPoint(local.center + Vector3.Scale(local.extents, new Vector3((i & 1) * 2 - 1, (i & 2) - 1, (i & 4) / 2 - 1))));
			return b;
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			var v = parentT == null ? p : parentT.InverseTransformPoint(p);
			v = Quaternion.Inverse(localRotation) * (v - localPosition);
			return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
		}

		/// <summary>Turns about the object's own axes.</summary>
		public void Rotate(float x, float y, float z) { localRotation = localRotation * Quaternion.Euler(x, y, z); }
		public void LookAt(Transform t) { LookAt(t.position); }
		public void LookAt(Vector3 p) { LookAt(p, Vector3.up); }
		public void LookAt(Vector3 p, Vector3 up) { var d = p - position; if (d.sqrMagnitude > 0) rotation = Quaternion.LookRotation(d, up); }
	}

	/// <summary>
	/// Empty in this stub, with no anchors, pivot or size, whereas Unity's RectTransform carries
	/// the layout rectangle of a UI element.
	/// </summary>
	public class RectTransform : Transform { }
}

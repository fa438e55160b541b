// Stand-in for Unity's engine (UnityEngine): Transform (hierarchy, local and world position, rotation and scale). Not Unity's code.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Vector3 lp = Vector3.zero;
		internal Quaternion lr = Quaternion.identity;
		internal Vector3 ls = Vector3.one;
		internal Transform p;
		internal readonly List<Transform> kids = new List<Transform>();

		// ---- hierarchy

		public Transform parent { get { return p; } set { SetParent(value, true); } }


		// worldPositionStays: the world position, rotation and scale are kept (as setting `parent` does).
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (ReferenceEquals(parent, p))
				return;
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			if (p != null)
				p.kids.Remove(this);
			p = parent;
			if (parent != null)
				parent.kids.Add(this);
			if (worldPositionStays)
			{
				position = wp;
				rotation = wr;
				Vector3 ps = parent == null ? Vector3.one : parent.lossyScale;
				ls = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
			}
			if (parent != null && parent.go.asset && !go.asset)
				Engine.MakeAsset(go);
			Engine.SyncTree(go);
		}

		public int childCount { get { return kids.Count; } }
		public Transform GetChild(int index) { return kids[index]; }
		/// <summary>
		/// The loop runs over a copy of the child list, so reparenting children inside it still
		/// visits each one; in Unity the loop runs over the live children and can skip some.
		/// </summary>
		public IEnumerator GetEnumerator() { return kids.ToArray().GetEnumerator(); }

		// A relative path of child names ("Bottom/Label"); inactive children are found too.
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform k in t.kids)
					if (k.go._name == part)
					{
						next = k;
						break;
					}
				if ((t = next) == null)
					return null;
			}
			return t;
		}

		public Transform FindChild(string name) { return Find(name); }

		// ---- local and world pose

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = value; } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }
		public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return p == null ? lp : p.TransformPoint(lp); }
			set { lp = p == null ? value : p.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return p == null ? lr : p.rotation * lr; }
			set { lr = p == null ? value : Quaternion.Inverse(p.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return p == null ? ls : Vector3.Scale(p.lossyScale, ls); } }

		public Vector3 right { get { return rotation * Vector3.right; } }

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 w = lp + lr * Vector3.Scale(ls, point);
			return p == null ? w : p.TransformPoint(w);
		}

		/// <summary>
		/// This is internal here, so scripts cannot call it; in Unity, InverseTransformPoint is
		/// public.
		/// </summary>
		internal Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 l = Quaternion.Inverse(lr) * ((p == null ? point : p.InverseTransformPoint(point)) - lp);
			return new Vector3(Div(l.x, ls.x), Div(l.y, ls.y), Div(l.z, ls.z));
		}

		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		// ---- turning (in local space, as Space.Self)

		public void Rotate(float xAngle, float yAngle, float zAngle) { lr = lr * Quaternion.Euler(xAngle, yAngle, zAngle); }
		public void Rotate(Vector3 axis, float angle) { lr = lr * Quaternion.AngleAxis(angle, axis); }

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 1e-12f)
				rotation = Quaternion.LookRotation(d, Vector3.up);
		}
	}
}

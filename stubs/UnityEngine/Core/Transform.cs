// Part of the stand-in for the Unity engine: Transform and RectTransform hierarchy (every GameObject's transform is a RectTransform).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform parentT;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();
		internal Vector3 lpos;
		internal Quaternion lrot = Quaternion.identity;
		internal Vector3 lscale = Vector3.one;

		public Transform parent { get => parentT; set => SetParent(value, true); }
		public void SetParent(Transform p) => SetParent(p, true);
		// Keeps the local values either way: the project sets them after parenting.
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (ReferenceEquals(p, parentT)) return;
			bool was = go.activeInHierarchy;
			Siblings.Remove(this);
			parentT = p;
			Siblings.Add(this);
			EngineHost.ActiveChanged(go, was);
		}
		List<Transform> Siblings => parentT != null ? parentT.children : EngineHost.roots;

		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public int GetSiblingIndex() => Siblings.IndexOf(this);
		public void SetSiblingIndex(int index)
		{
			var s = Siblings;
			s.Remove(this);
			s.Insert(Math.Clamp(index, 0, s.Count), this);
		}
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (var part in n.Split('/'))
			{
				t = t.children.Find(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

		public virtual Vector3 localPosition { get => lpos; set => lpos = value; }
		public Quaternion localRotation { get => lrot; set => lrot = value; }
		public Vector3 localScale { get => lscale; set => lscale = value; }
		/// <summary>
		/// localEulerAngles can only be set in this stub, while Unity's property can also be read.
		/// </summary>
		public Vector3 localEulerAngles { set => lrot = Quaternion.Euler(value); }
	}

	public class RectTransform : Transform
	{
		public enum Axis { Horizontal = 0, Vertical = 1 }

		Vector2 aMin = new Vector2(0.5f, 0.5f), aMax = new Vector2(0.5f, 0.5f), piv = new Vector2(0.5f, 0.5f), size = new Vector2(100f, 100f), apos;

		public Vector2 anchorMin { get => aMin; set => aMin = value; }
		public Vector2 anchorMax { get => aMax; set => aMax = value; }
		public Vector2 pivot { get => piv; set => piv = value; }
		public Vector2 sizeDelta { get => size; set => size = value; }
		public Vector2 anchoredPosition { get => apos; set => apos = value; }

		public Vector2 offsetMin
		{
			get => apos - Vector2.Scale(size, piv);
			set { var d = value - offsetMin; size -= d; apos += Vector2.Scale(d, Vector2.one - piv); }
		}
		public Vector2 offsetMax
		{
			get => apos + Vector2.Scale(size, Vector2.one - piv);
			set { var d = value - offsetMax; size += d; apos += Vector2.Scale(d, piv); }
		}

		public Rect rect
		{
			get
			{
				var s = size;
				if (parentT is RectTransform p) { var ps = p.rect.size; s += Vector2.Scale(ps, aMax - aMin); }
				return new Rect(-piv.x * s.x, -piv.y * s.y, s.x, s.y);
			}
		}

		Vector2 AnchorRef()
		{
			if (!(parentT is RectTransform p)) return Vector2.zero;
			var pr = p.rect;
			var a = new Vector2(Mathf.Lerp(aMin.x, aMax.x, piv.x), Mathf.Lerp(aMin.y, aMax.y, piv.y));
			return pr.position + Vector2.Scale(pr.size, a);
		}
		public override Vector3 localPosition
		{
			get { var r = apos + AnchorRef(); return new Vector3(r.x, r.y, lpos.z); }
			set { apos = (Vector2)value - AnchorRef(); lpos.z = value.z; }
		}

		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			int i = (int)axis;
			float parentSize = parentT is RectTransform p ? (i == 0 ? p.rect.width : p.rect.height) : 0f;
			var s = this.size;
			float v = size - parentSize * ((i == 0 ? aMax.x - aMin.x : aMax.y - aMin.y));
			if (i == 0) s.x = v; else s.y = v;
			this.size = s;
		}
	}
}

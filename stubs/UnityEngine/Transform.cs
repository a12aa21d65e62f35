// Stand-in for Unity's Transform and RectTransform: a parent/child hierarchy with local position,
// euler rotation (applied in Unity's Z, X, Y order) and scale; world values are computed from it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		Transform _parent;
		readonly List<Transform> _children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 localEulerAngles;

		public Transform parent { get { return _parent; } }
		public Transform root { get { return _parent == null ? this : _parent.root; } }
		public int childCount { get { return _children.Count; } }
		public Transform GetChild(int index) { return _children[index]; }

		// Keeps the local values, so the child moves with its new parent.
		public void SetParent(Transform parent)
		{
			if (_parent != null) _parent._children.Remove(this);
			_parent = parent;
			if (parent != null) parent._children.Add(this);
		}

		// Euler angles are kept as set; for a root object they are also the world angles.
		public Vector3 eulerAngles { get { return localEulerAngles; } set { localEulerAngles = value; } }

		public Vector3 lossyScale
		{
			get
			{
				if (_parent == null) return localScale;
				Vector3 p = _parent.lossyScale;
				return new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
			}
		}

		public Vector3 position
		{
			get
			{
				if (_parent == null) return localPosition;
				Vector3 s = _parent.lossyScale;
				return _parent.position + _parent.TransformDirection(new Vector3(localPosition.x * s.x, localPosition.y * s.y, localPosition.z * s.z));
			}
			set
			{
				if (_parent == null) { localPosition = value; return; }
				Vector3 s = _parent.lossyScale;
				Vector3 v = _parent.InverseTransformDirection(value - _parent.position);
				localPosition = new Vector3(v.x / s.x, v.y / s.y, v.z / s.z);
			}
		}

		// Moves along the object's own axes (Space.Self), as Tree, Post and MoveObject expect.
		public void Translate(Vector3 translation) { position += TransformDirection(translation); }

		public Vector3 TransformDirection(Vector3 v)
		{
			v = Rotate(localEulerAngles, v);
			return _parent == null ? v : _parent.TransformDirection(v);
		}

		public Vector3 InverseTransformDirection(Vector3 v)
		{
			if (_parent != null) v = _parent.InverseTransformDirection(v);
			Vector3 e = localEulerAngles;
			v = RotY(v, -e.y);
			v = RotX(v, -e.x);
			return RotZ(v, -e.z);
		}

		static Vector3 Rotate(Vector3 e, Vector3 v) { return RotY(RotX(RotZ(v, e.z), e.x), e.y); }

		static Vector3 RotZ(Vector3 v, float deg)
		{
			double r = deg * Math.PI / 180, c = Math.Cos(r), s = Math.Sin(r);
			return new Vector3((float)(v.x * c - v.y * s), (float)(v.x * s + v.y * c), v.z);
		}

		static Vector3 RotX(Vector3 v, float deg)
		{
			double r = deg * Math.PI / 180, c = Math.Cos(r), s = Math.Sin(r);
			return new Vector3(v.x, (float)(v.y * c - v.z * s), (float)(v.y * s + v.z * c));
		}

		static Vector3 RotY(Vector3 v, float deg)
		{
			double r = deg * Math.PI / 180, c = Math.Cos(r), s = Math.Sin(r);
			return new Vector3((float)(v.x * c + v.z * s), v.y, (float)(-v.x * s + v.z * c));
		}
	}

	// The anchored position of a UI object is its local x and y here.
	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition
		{
			get { return new Vector2(localPosition.x, localPosition.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}
	}
}

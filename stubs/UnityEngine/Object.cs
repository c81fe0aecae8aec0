// Stand-in for Unity's scene objects: GameObject, its components and transforms, and MonoBehaviour,
// whose messages, coroutines and Invokes the Engine stand-in runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		string m_name;

		public virtual string name
		{
			get { return m_name; }
			set { m_name = value; }
		}

		public static void Destroy(Object obj)
		{
			// Destruction happens at once here, unlike Unity, which destroys the object after the
			// current frame's update.
			DestroyImmediate(obj);
		}

		/// <summary>
		/// Any object but a GameObject, a component included, fails the cast here; Unity removes a
		/// component on its own.
		/// </summary>
		public static void DestroyImmediate(Object obj)
		{
			((GameObject)obj).Destroy();
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return Engine.s_components.Where(c => c.gameObject.activeInHierarchy).OfType<T>().FirstOrDefault();
		}

		/// <summary>
		/// Only a GameObject can be copied here; Unity also takes a component, copies its
		/// GameObject and returns the copied component.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)(Object)((GameObject)(Object)original).Instantiate();
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> m_components = new List<Component>();
		Transform m_transform;
		bool m_activeSelf = true;
		bool m_destroyed;
		public int layer;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			Add(new Transform());
		}

		public Transform transform
		{
			get { return m_transform; }
		}

		public bool activeSelf
		{
			get { return m_activeSelf; }
		}

		public bool activeInHierarchy
		{
			get { return !m_destroyed && m_activeSelf && (m_transform.parent == null || m_transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (m_activeSelf == value) return;
			m_activeSelf = value;
			Engine.Refresh(this);
		}

		public T AddComponent<T>() where T : Component
		{
			T component = Activator.CreateInstance<T>();
			Add(component);
			if (component is MonoBehaviour b) Engine.Refresh(b);
			return component;
		}

		void Add(Component component)
		{
			component.m_gameObject = this;
			if (component is Transform t)
			{
				m_components.Remove(m_transform);
				m_components.Insert(0, t);
				m_transform = t;
				return;
			}
			m_components.Add(component);
			Engine.s_components.Add(component);
		}

		public T GetComponent<T>()
		{
			return m_components.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>()
		{
			var found = new List<T>();
			Collect(found);
			return found.ToArray();
		}

		void Collect<T>(List<T> found)
		{
			if (!activeInHierarchy) return;
			found.AddRange(m_components.OfType<T>());
			foreach (Transform child in m_transform.m_children)
				child.gameObject.Collect(found);
		}

		internal bool IsUnder(GameObject root)
		{
			for (Transform t = m_transform; t != null; t = t.parent)
				if (t.gameObject == root) return true;
			return false;
		}

		internal void Destroy()
		{
			m_destroyed = true;
			Engine.Refresh(this);
			Engine.Remove(this);
			m_transform.Detach();
		}

		internal GameObject Instantiate()
		{
			GameObject copy = CopyUnder(null);
			copy.name = name + "(Clone)";
			copy.transform.position = transform.position;
			copy.transform.rotation = transform.rotation;
			Engine.Refresh(copy);
			return copy;
		}

		GameObject CopyUnder(Transform parent)
		{
			var copy = new GameObject(name) { m_activeSelf = m_activeSelf, layer = layer };
			foreach (Component c in m_components)
				copy.Add(c.CloneFor(copy));
			copy.m_transform.Attach(parent);
			foreach (Transform child in m_transform.m_children)
				child.gameObject.CopyUnder(copy.m_transform);
			return copy;
		}
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;

		public GameObject gameObject
		{
			get { return m_gameObject; }
		}

		public Transform transform
		{
			get { return m_gameObject.transform; }
		}

		public override string name
		{
			get { return m_gameObject.name; }
			set { m_gameObject.name = value; }
		}

		public T GetComponent<T>()
		{
			return m_gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return m_gameObject.GetComponentsInChildren<T>().FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return m_gameObject.GetComponentsInChildren<T>();
		}

		public void SendMessage(string methodName, params object[] value)
		{
			// A message with no receiver is silent here, and an inactive object still gets it;
			// Unity's default logs an error when nothing receives it and sends nothing to inactive
			// objects.
			foreach (MonoBehaviour b in m_gameObject.m_components.OfType<MonoBehaviour>().ToList())
				Engine.Call(b, methodName, value);
		}

		internal Component CloneFor(GameObject owner)
		{
			// MemberwiseClone copies every field, private ones too, and leaves references to the
			// original's objects as they are; Unity's Instantiate copies serialized fields only
			// and points references inside the copied hierarchy at the copies.
			var copy = (Component)MemberwiseClone();
			copy.m_gameObject = owner;
			copy.ResetState();
			return copy;
		}

		internal virtual void ResetState()
		{
		}
	}

	public class Transform : Component
	{
		internal Transform m_parent;
		internal List<Transform> m_children = new List<Transform>();
		Quaternion m_localRotation = Quaternion.identity;

		public Vector3 localPosition { get; set; }

		public Vector3 position
		{
			get { return m_parent == null ? localPosition : m_parent.position + m_parent.rotation * localPosition; }
			set { localPosition = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * (value - m_parent.position); }
		}

		public Quaternion rotation
		{
			get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
			set { m_localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}

		public Transform parent
		{
			get { return m_parent; }
			set
			{
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				Detach();
				Attach(value);
				position = worldPosition;
				rotation = worldRotation;
				Engine.Refresh(gameObject);
			}
		}

		internal void Attach(Transform parent)
		{
			m_parent = parent;
			if (parent != null) parent.m_children.Add(this);
		}

		internal void Detach()
		{
			if (m_parent != null) m_parent.m_children.Remove(this);
			m_parent = null;
		}

		public Transform FindChild(string name)
		{
			return m_children.Find(child => child.name == name);
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion turn = Quaternion.AngleAxis(angle, axis);
			position = point + turn * (position - point);
			rotation = turn * rotation;
		}

		internal override void ResetState()
		{
			m_parent = null;
			m_children = new List<Transform>();
		}
	}

	public class RectTransform : Transform
	{
	}

	public class MonoBehaviour : Component
	{
		internal bool m_awoken;
		internal bool m_started;
		internal bool m_live;

		public void StartCoroutine(IEnumerator routine)
		{
			Engine.StartRoutine(this, null, routine);
		}

		public void StartCoroutine(string methodName)
		{
			Engine.StartRoutine(this, methodName, (IEnumerator)Engine.Call(this, methodName));
		}

		public void StopCoroutine(string methodName)
		{
			Engine.StopRoutines(this, methodName);
		}

		public void Invoke(string methodName, float time)
		{
			Engine.AddInvoke(this, methodName, time);
		}

		public bool IsInvoking(string methodName)
		{
			return Engine.IsInvoking(this, methodName);
		}

		public void CancelInvoke(string methodName)
		{
			Engine.CancelInvoke(this, methodName);
		}

		internal override void ResetState()
		{
			m_awoken = false;
			m_started = false;
			m_live = false;
		}
	}
}

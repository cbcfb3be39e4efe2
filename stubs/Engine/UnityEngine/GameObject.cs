// Stand-in for UnityEngine.GameObject (Unity engine): a named object in the scene holding a Transform first and
// then its components; SetActive, Add/GetComponent(s), Find over active objects, SendMessage by method name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool self = true, inScene = true, keepOnLoad;
		/// <summary>
		/// Any string is accepted as a tag here, while Unity throws on a tag not defined in its
		/// settings.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			_name = name;
			Transform t = new Transform();
			t.go = this;
			components.Add(t);
			EngineHost.objects.Add(this);
		}

		internal GameObject(bool bare) { }

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return self; } }
		public bool activeInHierarchy { get { Transform p = transform._parent; return self && (p == null || p.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (self == value) return;
			self = value;
			EngineHost.Refresh(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.go = this;
			components.Add(c);
			if (c is MonoBehaviour) EngineHost.behaviours.Add((MonoBehaviour)c);
			EngineHost.Refresh(this);
			return c;
		}

		internal Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public T[] GetComponents<T>() where T : Component { return GetComponentsInChildren<T>(true, false); }

		public Component GetComponentInChildren(Type type)
		{
			foreach (Component c in Collect(type, false, true)) return c;
			return null;
		}

		public T GetComponentInChildren<T>() where T : Component { return (T)GetComponentInChildren(typeof(T)); }

		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false, true); }

		internal T[] GetComponentsInChildren<T>(bool includeInactive, bool deep) where T : Component
		{
			return Collect(typeof(T), includeInactive, deep).ConvertAll(c => (T)c).ToArray();
		}

		List<Component> Collect(Type type, bool includeInactive, bool deep)
		{
			List<Component> found = new List<Component>();
			if (!includeInactive && deep && !activeInHierarchy) return found;
			foreach (Component c in components) if (type.IsInstanceOfType(c)) found.Add(c);
			if (deep)
				foreach (Transform child in transform.children)
					if (includeInactive || child.gameObject.self) found.AddRange(child.gameObject.Collect(type, includeInactive, true));
			return found;
		}

		public static GameObject Find(string name)
		{
			// Only an exact name matches, and the first active match in the order objects were
			// added wins; Unity's Find also accepts a path with slashes.
			foreach (GameObject g in EngineHost.objects)
				if (!g.destroyed && g.inScene && g._name == name && g.activeInHierarchy) return g;
			return null;
		}

		public void SendMessage(string methodName) { EngineHost.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { EngineHost.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { EngineHost.Send(this, methodName, null, false, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { EngineHost.Send(this, methodName, value, true, options); }

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
	}
}

// Stand-in for Unity's GameObject: name, tag, activation, components (AddComponent with
// RequireComponent, GetComponent*), SendMessage, Find by path among active objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true;
		internal bool inScene;

		/// <summary>
		/// Any string is stored here, while Unity throws when the assigned tag is not defined in
		/// the project.
		/// </summary>
		public string tag { get; set; } = "Untagged";

		public GameObject(string name) : this(name, true) { }
		// Objects outside the scene (prefab templates, copies being built) get no life cycle.
		internal GameObject(string name, bool scene)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			if (scene) Engine.AddToScene(this);
		}

		internal void Attach(Component c)
		{
			c.go = this;
			components.Add(c);
		}

		public Transform transform { get; }

		public bool activeSelf { get { return activeSelfFlag; } }
		public bool activeInHierarchy { get { return inScene && ActiveChain; } }
		internal bool ActiveChain { get { return activeSelfFlag && (transform.parent == null || transform.parent.gameObject.ActiveChain); } }

		public void SetActive(bool value)
		{
			if (activeSelfFlag == value) return;
			bool was = activeInHierarchy;
			activeSelfFlag = value;
			Engine.ActivationChanged(this, was);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			// Only the first type named by each RequireComponent is added here, while Unity also
			// adds the second and third types when the attribute names them.
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(rc.m_Type0) == null) AddComponent(rc.m_Type0);
			var c = (Component)Activator.CreateInstance(type, true);
			if (c is MonoBehaviour) SerializedDefaults(c, 0);
			Attach(c);
			if (inScene) Engine.ComponentAdded(c);
			return c;
		}
		// As Unity's serializer leaves a new script: strings "", arrays and lists empty, [Serializable] classes made.
		static void SerializedDefaults(object o, int depth)
		{
			foreach (var f in SerializedFields(o.GetType()).Where(f => f.GetValue(o) == null))
			{
				var t = f.FieldType;
				if (t == typeof(string)) f.SetValue(o, "");
				else if (t.IsArray) f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(t));
				else if (depth < 7 && t.IsClass && Marked(t) && !t.IsGenericType && !t.FullName.StartsWith("System.") && !typeof(Object).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null)
				{
					var v = Activator.CreateInstance(t);
					SerializedDefaults(v, depth + 1);
					f.SetValue(o, v);
				}
			}
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		internal Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return Engine.Subtree(this).Where(t => includeInactive || t.gameObject.ActiveChain).SelectMany(t => t.gameObject.GetComponents<T>()).ToArray();
		}

		public void SendMessage(string methodName) { Messages.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { Messages.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { Messages.Send(this, methodName, null, false, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Messages.Send(this, methodName, value, true, options); }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		// "A/B/C": an active object named C under B under A ("/A/..." : A is a root); a plain name: any active object.
		public static GameObject Find(string name)
		{
			bool rooted = name.StartsWith("/");
			var parts = name.Trim('/').Split('/');
			foreach (var go in Engine.AllObjects())
			{
				if (!go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
				Transform t = go.transform;
				int i = parts.Length - 2;
				for (; i >= 0; i--)
				{
					t = t.parent;
					if (t == null || t.name != parts[i]) break;
				}
				if (i < 0 && (!rooted || t.parent == null)) return go;
			}
			return null;
		}
	}
}

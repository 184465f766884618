// Stand-in for the Unity engine: GameObject (components, activation, Find).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	/// <summary>
	/// Objects made outside a host build join the scene list at once. SetActive refreshes every
	/// component at and below the object. Find matches the last path part by name, then walks up
	/// the parents to match the rest.
	/// </summary>
	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool inScene;
		public Transform transform { get; internal set; }
		public bool activeSelf { get; internal set; } = true;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool withTransform) {
			this.name = name;
			if (withTransform) { transform = new Transform { gameObject = this }; components.Add(transform); }
			if (withTransform && EngineHost.building == 0) { inScene = true; EngineHost.objects.Add(this); }
		}

		public GameObject gameObject => this;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value) {
			if (activeSelf == value) return;
			activeSelf = value;
			EngineHost.refresh(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type) {
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			c.refreshState();
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
		public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
			var list = new List<T>();
			collect(this, includeInactive, list);
			return list.ToArray();
		}
		static void collect<T>(GameObject g, bool includeInactive, List<T> list) {
			if (!includeInactive && !g.activeInHierarchy) return;
			list.AddRange(g.components.OfType<T>());
			foreach (Transform child in g.transform.children) collect(child.gameObject, includeInactive, list);
		}

		// An active scene object by name, or by path ("a/b/c"; a leading "/" anchors it at the root).
		public static GameObject Find(string name) {
			string[] parts = name.TrimStart('/').Split('/');
			foreach (GameObject g in EngineHost.objects.ToArray()) {
				if (!g || !g.activeInHierarchy || g.name != parts[parts.Length - 1]) continue;
				Transform t = g.transform.parent;
				int i = parts.Length - 2;
				for (; i >= 0 && t != null && t.name == parts[i]; i--) t = t.parent;
				if (i < 0 && (!name.StartsWith("/") || t == null)) return g;
			}
			return null;
		}
	}
}

// Stand-in for the Unity engine: Object (names, Unity's null for destroyed objects, Destroy, Instantiate) and attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;
		string objName = "";

		public string name {
			get => this is Component c ? c.gameObject.name : objName;
			set { if (this is Component c) c.gameObject.name = value; else objName = value; }
		}

		public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
		public static bool operator ==(Object a, Object b) {
			bool an = !a, bn = !b;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object other ? this == other : o == null && destroyed;
		public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
		public override string ToString() => name + " (" + GetType().FullName + ")";

		public static void Destroy(Object obj) => Destroy(obj, 0);
		public static void Destroy(Object obj, float t) { if (obj) EngineHost.destroyLater(obj, t); }

		public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
		public static Object Instantiate(Object original) => clone(original, null, Quaternion.identity);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => clone(original, position, rotation);

		// A deep copy of the hierarchy: every field that references an Object of the copied hierarchy points into the copy.
		static Object clone(Object original, Vector3? position, Quaternion rotation) {
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject root = original as GameObject ?? (original as Component)?.gameObject;
			if (root == null) { Object asset = (Object)original.MemberwiseClone(); asset.objName = original.objName + "(Clone)"; return asset; }
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = copyObject(root, map);
			foreach (object o in map.Values) remapFields(o, map);
			copy.name = root.name + "(Clone)";
			Transform t = copy.transform;
			t.parentRaw = null;
			t.localPosition = position ?? root.transform.position;
			t.localRotation = position.HasValue ? rotation : root.transform.rotation;
			EngineHost.enter(copy);
			return (Object)map[original];
		}

		static GameObject copyObject(GameObject src, Dictionary<object, object> map) {
			var g = new GameObject(src.name, false) { activeSelf = src.activeSelf, tag = src.tag };
			map[src] = g;
			foreach (Component c in src.components) {
				// MemberwiseClone also carries over fields Unity would not serialize, unless
				// resetState clears them. Unity's Instantiate builds the copy from serialized
				// fields only.
				var cc = (Component)c.MemberwiseClone();
				cc.gameObject = g; cc.destroyed = false; cc.resetState();
				map[c] = cc;
				g.components.Add(cc);
				if (cc is Transform t) g.transform = t;
			}
			foreach (Transform child in src.transform.children) copyObject(child.gameObject, map);
			return g;
		}

		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
		static FieldInfo[] fieldsOf(Type type) {
			lock (fieldCache) {
				if (fieldCache.TryGetValue(type, out var fs)) return fs;
				var list = new List<FieldInfo>();
				for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.FieldType.IsPrimitive && f.FieldType != typeof(string) && !f.FieldType.IsEnum) list.Add(f);
				return fieldCache[type] = list.ToArray();
			}
		}

		static void remapFields(object o, Dictionary<object, object> map) {
			foreach (FieldInfo f in fieldsOf(o.GetType())) {
				object v = f.GetValue(o);
				if (v == null) continue;
				if (v is Object && map.TryGetValue(v, out object nv)) f.SetValue(o, nv);
				else if (v is Array a && !a.GetType().GetElementType().IsPrimitive) {
					// Arrays of primitives, and lists whose element type is not an Object, are not
					// replaced here, so the clone shares them with the original. Unity gives a
					// clone its own copy of such serialized collections.
					var na = (Array)a.Clone();
					for (int i = 0; i < na.Length; i++) if (na.GetValue(i) is Object e && map.TryGetValue(e, out object ne)) na.SetValue(ne, i);
					f.SetValue(o, na);
				} else if (v is IList l && v.GetType().IsGenericType && typeof(Object).IsAssignableFrom(v.GetType().GetGenericArguments()[0])) {
					var nl = (IList)Activator.CreateInstance(v.GetType());
					foreach (object e in l) nl.Add(e != null && map.TryGetValue(e, out object ne) ? ne : e);
					f.SetValue(o, nl);
				}
			}
		}
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
}

// Stand-in for the Unity engine: AndroidJavaClass/AndroidJavaObject call the C# object registered under the Java class name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine {
	public class AndroidJavaObject : IDisposable {
		internal readonly object target;
		internal AndroidJavaObject(object target) { this.target = target; }

		public T Get<T>(string fieldName) {
			Type type = target as Type ?? target.GetType();
			const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
			object instance = target is Type ? null : target;
			FieldInfo f = type.GetField(fieldName, all);
			return convert<T>(f != null ? f.GetValue(instance) : type.GetProperty(fieldName, all)?.GetValue(instance));
		}
		/// <summary>
		/// Dispose does nothing in this stub; Unity's releases the Java reference.
		/// </summary>
		public void Dispose() { }

		internal static object invoke(object target, string methodName, object[] args) {
			Type type = target as Type ?? target.GetType();
			MethodInfo m = type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static)
				.FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == args.Length)
				?? throw new MissingMethodException(type.Name, methodName);
			try { return m.Invoke(m.IsStatic ? null : target, args); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
		}
		internal static T convert<T>(object v) {
			if (typeof(T) == typeof(AndroidJavaObject)) return v == null ? default : (T)(object)(v as AndroidJavaObject ?? new AndroidJavaObject(v));
			return v == null ? default : v is T t ? t : (T)Convert.ChangeType(v, typeof(T));
		}
	}

	public class AndroidJavaClass : AndroidJavaObject {
		static readonly Dictionary<string, object> classes = new Dictionary<string, object>();
		// Host side: the object (or a Type, for its static methods) that stands for a Java class.
		public static void register(string javaClassName, object target) => classes[javaClassName] = target;

		public AndroidJavaClass(string className) : base(classes.TryGetValue(className, out object t) ? t : throw new Exception("java.lang.ClassNotFoundException: " + className)) { }
		/// <summary>
		/// CallStatic here also reaches instance methods of the registered object, whereas Unity
		/// calls only static Java methods.
		/// </summary>
		public void CallStatic(string methodName, params object[] args) => invoke(target, methodName, args);
		public T CallStatic<T>(string methodName, params object[] args) => convert<T>(invoke(target, methodName, args));
	}
}

// Stand-in for UnityEngine.AndroidJavaObject / AndroidJavaClass: there is no Java side here. They do nothing and
// never fail: a call returns a new inert AndroidJavaObject when one is asked for, "" for a string, else the
// default value (MainEntry.InitUMeng runs them on every platform before login starts).
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args) { }

		public void Call(string methodName, params object[] args) { }

		public T GetStatic<T>(string fieldName) { return Inert<T>(); }

		public T CallStatic<T>(string methodName, params object[] args) { return Inert<T>(); }

		public void Dispose() { }

		static T Inert<T>()
		{
			if (typeof(T) == typeof(string)) return (T)(object)"";
			if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(T)) && typeof(T).IsAssignableFrom(typeof(AndroidJavaObject)))
				return (T)(object)new AndroidJavaObject("");
			if (typeof(T) == typeof(AndroidJavaClass)) return (T)(object)new AndroidJavaClass("");
			return default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}

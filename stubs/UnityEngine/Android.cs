// Stand-in for the Unity engine's Android bridge: a Java class is the C# class of the same full
// name among the stand-ins, and CallStatic invokes its static method.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class AndroidJNI
	{
		public static int AttachCurrentThread()
		{
			return 0;
		}
	}

	public class AndroidJavaClass
	{
		private Type type;

		public AndroidJavaClass(string className)
		{
			type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).First(t => t != null);
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			return (T)type.GetMethod(methodName, BindingFlags.Public | BindingFlags.Static).Invoke(null, args);
		}
	}
}

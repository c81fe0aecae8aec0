// Stand-in for Unity's bridge to Android: a device on which no other app is installed. The activity
// and its package manager are there, no app gives a launch intent, and starting a null intent throws.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		readonly string m_className;

		public AndroidJavaObject(string className)
		{
			m_className = className;
		}

		public T GetStatic<T>(string fieldName)
		{
			return fieldName == "currentActivity" ? (T)(object)new AndroidJavaObject("android.app.Activity") : default(T);
		}

		public T Call<T>(string methodName, params object[] args)
		{
			return methodName == "getPackageManager" ? (T)(object)new AndroidJavaObject("android.content.pm.PackageManager") : default(T);
		}

		public void Call(string methodName, params object[] args)
		{
			if (methodName == "startActivity" && args[0] == null)
				throw new Exception("java.lang.NullPointerException: " + m_className + ".startActivity with a null intent");
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}
}

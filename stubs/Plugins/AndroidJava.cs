// Stand-in for Unity's Java bridge on Android (UnityEngine.AndroidJavaClass / AndroidJavaObject), as
// used by RalratiaADBinding, GameManager and OVS_PurchaseCPoint_SKT. The only Java class the code reaches
// is com.unity3d.player.UnityPlayer, whose static currentActivity is the device stand-in
// UnityPlayerActivity; Call/Call<T> invoke its methods of the same name.
using System;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		protected object _target;

		internal AndroidJavaObject(object target)
		{
			_target = target;
		}

		public void Call(string methodName, params object[] args)
		{
			Invoke(methodName, args);
		}

		public T Call<T>(string methodName, params object[] args)
		{
			return (T)Invoke(methodName, args);
		}

		protected object Invoke(string methodName, object[] args)
		{
			foreach (MethodInfo m in _target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
			{
				if (m.Name != methodName)
					continue;
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length != args.Length)
					continue;
				bool fits = true;
				for (int i = 0; i < ps.Length; i++)
					if (args[i] != null && !ps[i].ParameterType.IsInstanceOfType(args[i]))
						fits = false;
				if (fits)
					return m.Invoke(_target, args);
			}
			throw new Exception("java.lang.NoSuchMethodError: " + methodName);
		}

		public void Dispose()
		{
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(null)
		{
			if (className != "com.unity3d.player.UnityPlayer")
				throw new Exception("java.lang.ClassNotFoundException: " + className);
		}

		public T GetStatic<T>(string fieldName)
		{
			if (fieldName == "currentActivity")
				return (T)(object)new AndroidJavaObject(UnityPlayerActivity.Current);
			throw new Exception("java.lang.NoSuchFieldError: " + fieldName);
		}
	}
}

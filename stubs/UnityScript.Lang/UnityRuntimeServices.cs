// Stand-in for UnityScript.Lang's UnityRuntimeServices, the late-bound calls that compiled UnityScript makes:
// not UnityScript's code, the same calls done by reflection.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;

namespace UnityScript.Lang
{
	public static class UnityRuntimeServices
	{
		/// <summary>Calls the public method of that name that takes as many arguments.</summary>
		public static object Invoke(object target, string name, object[] args, Type scriptBaseType)
		{
			MethodInfo m = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public).First(x => x.Name == name && x.GetParameters().Length == args.Length);
			return m.Invoke(target, args);
		}

		public static IEnumerator GetEnumerator(object obj) { return ((IEnumerable)obj).GetEnumerator(); }

		/// <summary>Writes a changed value back into what is enumerated; objects need nothing written.</summary>
		public static void Update(IEnumerator e, object newValue) { }
	}
}

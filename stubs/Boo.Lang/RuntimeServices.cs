// Stand-in for Boo.Lang's RuntimeServices, the late-bound calls that compiled UnityScript makes: not Boo's
// code, the same calls done by reflection.
using System;
using System.Reflection;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase;

		public static object GetProperty(object target, string name)
		{
			PropertyInfo p = target.GetType().GetProperty(name, Members);
			return p != null ? p.GetValue(target, null) : target.GetType().GetField(name, Members).GetValue(target);
		}

		public static object SetProperty(object target, string name, object value)
		{
			PropertyInfo p = target.GetType().GetProperty(name, Members);
			if (p != null) p.SetValue(target, Coerce(value, p.PropertyType), null);
			else { FieldInfo f = target.GetType().GetField(name, Members); f.SetValue(target, Coerce(value, f.FieldType)); }
			return value;
		}

		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value)) return value;
			return Convert.ChangeType(value, toType);
		}

		/// <summary>Unity's rule: a destroyed object is false, as null is.</summary>
		public static bool ToBool(object value)
		{
			if (value is UnityEngine.Object) return (UnityEngine.Object)value;
			if (value == null) return false;
			if (value is bool) return (bool)value;
			if (value is string) return ((string)value).Length > 0;
			return !(value is IConvertible) || Convert.ToDouble(value) != 0;
		}
	}
}

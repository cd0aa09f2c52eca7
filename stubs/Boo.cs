// Stand-in for Boo.Lang.Runtime.RuntimeServices of the Boo runtime: SetProperty sets the public property
// or field of that name, converting the value to its type.
using System;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static void SetProperty(object target, string name, object value)
		{
			var property = target.GetType().GetProperty(name);
			if (property != null)
				property.SetValue(target, Convert.ChangeType(value, property.PropertyType));
			else
			{
				var field = target.GetType().GetField(name);
				field.SetValue(target, Convert.ChangeType(value, field.FieldType));
			}
		}
	}
}

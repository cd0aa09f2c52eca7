// Stand-in for UnityScript.Lang.Array of the UnityScript runtime: a list of objects read and written by
// index, that grows when an index past its end is set.
using System.Collections.Generic;

namespace UnityScript.Lang
{
	public class Array
	{
		readonly List<object> items = new List<object>();

		public object this[int index]
		{
			get => items[index];
			set
			{
				while (items.Count <= index)
					items.Add(null);
				items[index] = value;
			}
		}
	}
}

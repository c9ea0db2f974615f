// Stand-in of UnityScript's runtime: the Array that newLevelHandler fills, Push only.
using System.Collections.Generic;

namespace UnityScript.Lang
{
	public class Array
	{
		List<object> items = new List<object>();

		public void Push(object value)
		{
			items.Add(value);
		}
	}
}

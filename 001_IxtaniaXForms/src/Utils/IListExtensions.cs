/*
 * Appends each item of a sequence to a list through its Add method, in enumeration order.
 */
using System.Collections.Generic;

namespace Ixtania.XForms.Utils
{
	public static class IListExtensions
	{
		public static void AddRange<T>(this IList<T> collection, IEnumerable<T> items)
		{
			foreach (var item in items)
			{
				collection.Add(item);
			}
		}
	}
}

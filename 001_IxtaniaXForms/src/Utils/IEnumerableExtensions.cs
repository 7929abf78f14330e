/*
 * Converts sequences into observable collections through the AddRange helper, and finds a
 * sequence's last element by walking the whole sequence.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Ixtania.XForms.Utils
{
	public static class IEnumerableExtensions
	{
		public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> items)
		{
			var newOC = new ObservableCollection<T>();
			newOC.AddRange(items);

			return newOC;
		}

		public static T GetLast<T>(this IEnumerable<T> items) where T : class
		{
			// Stays null for an empty sequence; otherwise every item is enumerated, so [a, b, c]
			// ends with c.
			T element = null;
			var enumerator = items.GetEnumerator();
			while (enumerator.MoveNext()) {
				element = enumerator.Current;
			}

			return element;
		}
	}
}

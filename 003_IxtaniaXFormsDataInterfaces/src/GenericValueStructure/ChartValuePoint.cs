/*
 * Chart point with raw X and Y strings and readers parsing them as dates or numbers.
 */
using System;
using System.Globalization;

namespace Ixtania.XForms.Data.Interfaces.GenericValueStructure
{
	public class ChartValuePoint
	{
		public string X { get; set; }
		public string Y { get; set; }

		/// <summary>
		/// Only strings over seven characters are parsed, in exact year-month-day form; a null X or
		/// a bad format yields null.
		/// </summary>
		public DateTime? DateX {
			get {
				try {
					if (X.Length > 7)
						return DateTime.ParseExact (X, "yyyy-MM-dd", CultureInfo.InvariantCulture);
					return null;
				} catch (Exception) {
				}
				return null;
			}
		}

		public DateTime? DateY {
			get {
				try {
					if (Y.Length > 7)
						return DateTime.ParseExact (Y, "yyyy-MM-dd", CultureInfo.InvariantCulture);
					return null;
				} catch (Exception) {
				}
				return null;
			}
		}

		/// <summary>
		/// Current-culture parse; failure yields 0, so a real zero and a bad value look alike.
		/// </summary>
		public double ParsedX {
			get {
				double val;
				if (double.TryParse (X, out val))
					return val;
				return 0;
			}
		}

		public double ParsedY {
			get {
				double val;
				if (double.TryParse (Y, out val))
					return val;
				return 0;
			}
		}
	}
}

/*
 * Formats amounts as currency strings and trims a zero decimal part, so "12,00 €" becomes "12 €"
 * while "12,50 €" stays as it is.
 */
using System;
using System.Linq;

namespace Ixtania.XForms.Utils
{
    public class NumericFormatter
    {
		public static string FormatEuros (string strValue)
		{
			float initValue = 0;
			// Dots become commas before parsing with the current culture; text that still fails to
			// parse is returned in this converted form.
			strValue = strValue.Replace (".", ",");
			try {
				initValue = float.Parse (strValue);
			} catch (Exception) {
				return strValue;
			}
			return TruncateFormatEuros (initValue.ToString ("C"), true);
		}

		public static string TruncateFormatEuros (string strValue, bool hasEuroSimbol)
		{
			string result = strValue;
			var splits = result.Split (',');

			// Only the text after the first comma is checked, and only exactly "00 €" counts as
			// having no decimals.
			bool hasDecimalValues = splits.Count () > 1 ? !splits [1].Equals ("00 €") : false;

			if (splits != null && splits.Length > 0 ) {

				if (hasEuroSimbol && hasDecimalValues) {
					result = strValue;
				} else if (hasEuroSimbol) {
					result = splits[0] + " €";
				} else {
					result = splits[0];
				}
			}

			return result;
		}
	}
}

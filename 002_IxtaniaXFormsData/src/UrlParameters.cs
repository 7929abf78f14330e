using System.Collections.Generic;

namespace Ixtania.XForms.Data
{
		/// <summary>
		/// Url parameters definition.
		/// </summary>
		public class UrlParameters : Dictionary<string, string>
		{
				/// <summary>
				/// A plain Dictionary, so adding the same key twice throws ArgumentException.
				/// </summary>
				public UrlParameters ()
				{
						
				}
		}
	
}

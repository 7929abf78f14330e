/*
 * Contact record: an id, a name and string lists for phones, faxes, addresses, emails and web
 * sites.
 */
using System.Collections.Generic;

namespace Ixtania.XForms.Data.Interfaces.Platform
{
	public class Contact
	{
		/// <summary>
		/// Every list starts empty, so callers can add or enumerate without null checks.
		/// </summary>
		public Contact ()
		{
			// Must be initialized because when using only EMAIL, it wont initialized
			Phones = new List<string> ();
			Faxes = new List<string> ();
			Addresses = new List<string> ();
			Emails = new List<string> ();
			WebSites = new List<string> ();
		}
		public string Id { get; set; }
		public string Name { get; set; }
		public IList<string> Phones { get; set; }
		public IList<string> Faxes { get; set; }
		public IList<string> Addresses { get; set; }
		public IList<string> Emails { get; set; }
		public IList<string> WebSites { get; set; }
	}
}

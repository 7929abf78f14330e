/*
 * Contact with first and last names, a combined display name and its phones.
 */
using System.Collections.Generic;
using System.Linq;

namespace Ixtania.XForms.Data.Interfaces.Platform.Model
{
	public class ContactModel
	{
		public ContactModel ()
		{
		}
		public string Name
		{
			get {
				// Null parts format as empty, so a missing last name leaves a trailing space.
				return $"{FirstName} {LastName}";
			}
		}

		public string FirstPhone
		{
			get { return Phones.FirstOrDefault(); }
		}
		public string FirstName { get; set; }
		public string LastName { get; set; }
		public IEnumerable<string> Phones { get; set; }
	}
}

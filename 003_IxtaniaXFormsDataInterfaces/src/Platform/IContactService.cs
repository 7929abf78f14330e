/*
 * Declares adding a contact to the address book and two OpenAddress variants: an async one that
 * returns a string and an iOS one that returns a list of contacts.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Ixtania.XForms.Data.Interfaces.Platform.Model;

namespace Ixtania.XForms.Data.Interfaces.Platform
{
	public interface IContactService
	{
		Task PutContactInAddressBook(Contact info);
		Task<string> OpenAddress();

		List<ContactModel> OpenAddress_iOS();
	}
}

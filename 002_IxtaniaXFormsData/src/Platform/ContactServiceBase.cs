using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ixtania.XForms.Data.Interfaces.Platform;
using Ixtania.XForms.Data.Interfaces.Platform.Model;

namespace Ixtania.XForms.Data.Platform
{
	/// <summary>
	/// Contact service base.
	/// </summary>
	public abstract class ContactServiceBase<TContactType> : IContactService
	{
		/// <summary>
		/// Puts the contact in address book.
		/// </summary>
		/// <returns>The contact in address book.</returns>
		/// <param name="lastContactInfo">Last contact info.</param>
		public async Task PutContactInAddressBook (Contact lastContactInfo)
		{
			// Matching against the address book is left to the platform. A default result means no
			// match, and a new contact is created.
			var addressBookContact = TryToRecoverExistingContact (lastContactInfo);

			// An existing contact changes only if the user agrees. Declining leaves the address
			// book as it was.
			if (addressBookContact == null) {
				await LaunchCreate (lastContactInfo);
			} else if (await AskUserIfHeWantsToUpdateTheExistingContact ()) {
				await LaunchUpdate (addressBookContact, lastContactInfo);
			}
		}

		/// <summary>
		/// Asks the user if he wants to update the existing contact.
		/// </summary>
		/// <returns>The user if he wants to update the existing contact.</returns>
		protected abstract Task<bool> AskUserIfHeWantsToUpdateTheExistingContact ();

		/// <summary>
		/// Launchs the create.
		/// </summary>
		/// <returns>The create.</returns>
		/// <param name="info">Info.</param>
		protected abstract Task LaunchCreate (Contact info);

		/// <summary>
		/// Launchs the update.
		/// </summary>
		/// <returns>The update.</returns>
		/// <param name="addressBookContact">Address book contact.</param>
		/// <param name="updatedContact">Updated contact.</param>
		protected abstract Task LaunchUpdate (TContactType addressBookContact, Contact updatedContact);

		/// <summary>
		/// Launchs the agend.
		/// </summary>
		/// <returns>The agend.</returns>
		public abstract Task<string> LaunchAgend ();

		/// <summary>
		/// Gets the contacts.
		/// </summary>
		/// <returns>The contacts.</returns>
		protected abstract List<ContactModel> GetContacts ();

		/// <summary>
		/// Tries to recover existing contact.
		/// </summary>
		/// <returns>The to recover existing contact.</returns>
		/// <param name="contact">Contact.</param>
		protected abstract TContactType TryToRecoverExistingContact (Contact contact);

		/// <summary>
		/// Determines whether this instance is valid contact field the specified field.
		/// </summary>
		/// <returns><c>true</c> if this instance is valid contact field the specified field; otherwise, <c>false</c>.</returns>
		/// <param name="field">Field.</param>
		protected static bool IsValidContactField (string field)
		{
			// A whitespace-only string counts as valid; only null and empty are rejected.
			return !string.IsNullOrEmpty (field);
		}

		/// <summary>
		/// Returns the items of the updating contact that the source lacks, using the default
		/// equality of TReturnType. Except also drops duplicates. Example: source {a,b} and
		/// updating {b,c,c} give {c}.
		/// </summary>
		protected static IList<TReturnType> GetValuesToAdd<TReturnType> (Contact sourceContact, Contact updatingContantWith,
			Func<Contact, IList<TReturnType>> getProperty)
		{
			var sourceProperty = getProperty (sourceContact);

			// With no updating contact, the source's own list instance is returned, not a copy.
			if (updatingContantWith == null) {
				return sourceProperty;
			}

			var result = getProperty (updatingContantWith).
				Except (sourceProperty).
				ToList ();

			return result;
		}
					
		/// <summary>
		/// Forwards to the platform picker. The _iOS variant returns the contact list
		/// synchronously.
		/// </summary>
		public async Task<string> OpenAddress ()
		{
			return await LaunchAgend ();

		}

		public List<ContactModel> OpenAddress_iOS()
		{
			return GetContacts ();

		}

	}
}

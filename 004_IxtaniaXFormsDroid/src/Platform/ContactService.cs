/*
 * Connects the shared contact logic to the Android address book. Contacts are read through
 * ContentResolver queries, while creating, editing and picking a contact are handed to the system
 * contacts app through intents. Create and update build one intent and fill it with phones, faxes,
 * addresses, emails and websites through the FillIntentWith helpers. They then start it with
 * request code 100 and do not wait for a result. TryToRecoverExistingContact finds a match by name
 * or phone, and ReadContact expands that row into a full Contact whose Id later feeds
 * LaunchUpdate. LaunchAgend opens the picker and waits for the activity result to return the
 * picked contact's phone number as digits only.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Database;
using Android.Provider;
using Ixtania.XForms.Data.Exceptions;
using Ixtania.XForms.Data.Interfaces.Platform;
using Ixtania.XForms.Data.Interfaces.Platform.Model;
using Ixtania.XForms.Data.Platform;
using Ixtania.XForms.Localization;
using Xamarin.Forms;

[assembly: Xamarin.Forms.Dependency(typeof(Ixtania.XForms.Droid.Platform.ContactService))]
namespace Ixtania.XForms.Droid.Platform
{
    /// <summary>
    /// Every member takes the current MainActivity from Xamarin.Forms.Forms.Context, so calls need
    /// that activity to be the Forms context.
    /// </summary>
    public class ContactService : ContactServiceBase<Contact>
    {
        /// <summary>
        /// Starts the system insert screen prefilled with the contact's name and fields. The
        /// returned task completes at once, before the user saves or cancels, so any outcome
        /// arrives only through the activity result for code 100.
        /// </summary>
        protected override System.Threading.Tasks.Task LaunchCreate(Contact info)
        {
            var thisActivity = (Xamarin.Forms.Forms.Context as MainActivity);
            var intent = new Intent(Intent.ActionInsert);
            //content/contact
            intent.SetType("vnd.android.cursor.dir/contact");
            intent.PutExtra(Android.Provider.ContactsContract.Intents.Insert.Name, info.Name);

            // Each helper adds its fields to the same intent; on this create path they get a null
            // updatingThis.
            FillIntentWithPhones(info, intent);
            FillIntentWithFaxes(info, intent);
            FillIntentWithAddresses(info, intent);
            FillIntentWithEmails(info, intent);
            FillIntentWithWebsites(info, intent);

            var insertContactIntent = 100;
            thisActivity.StartActivityForResult(intent, insertContactIntent);

            return System.Threading.Tasks.Task.CompletedTask;
        }

        /// <summary>
        /// Opens the existing address-book entry for editing, with values from updatedContact added
        /// as insert extras. addressBookContact.Id must parse as a long; ReadContact fills it from
        /// NameRawContactId, so a contact from TryToRecoverExistingContact fits.
        /// </summary>
        protected override System.Threading.Tasks.Task LaunchUpdate(Contact addressBookContact, Contact updatedContact)
        {
            var thisActivity = (Xamarin.Forms.Forms.Context as MainActivity);
            var intent = new Intent(Intent.ActionEdit);
            long contactIdInt = long.Parse(addressBookContact.Id);
            // The lookup URI combines the id with the key from GetLookupKeyFor, which throws
            // ContactCannotBeUpdatedException when no key is found, so nothing is launched then.
            var lookUp = Android.Provider.ContactsContract.Contacts.GetLookupUri(contactIdInt, GetLookupKeyFor(contactIdInt));
            intent.SetDataAndType(lookUp, Android.Provider.ContactsContract.Contacts.ContentItemType);

            // Here both the address-book contact and updatedContact go to GetValuesToAdd, unlike
            // the create path, which passes null as the second.
            FillIntentWithPhones(addressBookContact, intent, updatedContact);
            FillIntentWithFaxes(addressBookContact, intent, updatedContact);
            FillIntentWithAddresses(addressBookContact, intent, updatedContact);
            FillIntentWithEmails(addressBookContact, intent, updatedContact);
            FillIntentWithWebsites(addressBookContact, intent, updatedContact);

            var editContactIntent = 100;
            thisActivity.StartActivityForResult(intent, editContactIntent);

            return System.Threading.Tasks.Task.CompletedTask;
        }

        /// <summary>
        /// Reads the lookup key from the first phone-data row of the raw contact id. A contact with
        /// no phone row yields no row, so this throws ContactCannotBeUpdatedException; the finally
        /// closes the cursor on both paths.
        /// </summary>
        private string GetLookupKeyFor(long id)
        {
            var thisActivity = (Xamarin.Forms.Forms.Context as MainActivity);
            ICursor c = thisActivity.ContentResolver.Query(ContactsContract.CommonDataKinds.Phone.ContentUri, new string[] { ContactsContract.Data.InterfaceConsts.LookupKey }, "name_raw_contact_id = ?", new string[] { id.ToString() }, null);
            try
            {
                if (c.MoveToFirst())
                {
                    return c.GetString(c.GetColumnIndex(ContactsContract.Data.InterfaceConsts.LookupKey));
                }
                throw new ContactCannotBeUpdatedException();
            }
            finally
            {
                c.Close();
            }
        }

        /// <summary>
        /// Websites have no dedicated insert extra, so each one becomes a ContentValues row with
        /// the website MIME type and its text in Data1, sent in the Insert.Data parcelable list.
        /// </summary>
        private void FillIntentWithWebsites(Contact contact, Intent intent, Contact updatingThis = null)
        {
            var addWebsites = GetValuesToAdd(contact, updatingThis, (x) => x.WebSites);
            // One list holds a row per website, so the extra carries all of them.
            var intentData = new System.Collections.Generic.List<ContentValues>();
            foreach (var web in addWebsites)
            {
                if (IsValidContactField(web))
                {
                    var contentRow = new ContentValues();
                    contentRow.Put(ContactsContract.Data.InterfaceConsts.Mimetype, ContactsContract.CommonDataKinds.Website.ContentItemType);
                    contentRow.Put(ContactsContract.Data.InterfaceConsts.Data1, web);
                    intentData.Add(contentRow);
                    // The extra is rewritten after each added row with the whole list so far, so
                    // after the loop it holds every valid website; if none is valid it is never
                    // set.
                    intent.PutParcelableArrayListExtra(ContactsContract.Intents.Insert.Data, intentData.ToArray());
                }
            }
        }

        /// <summary>
        /// Intent extras are keyed, so each PutExtra under Insert.Email replaces the previous value
        /// and the intent ends with the last valid email; the address, fax and phone helpers below
        /// work the same way.
        /// </summary>
        private void FillIntentWithEmails(Contact contact, Intent intent, Contact updatingThis = null)
        {
            var addEmails = GetValuesToAdd(contact, updatingThis, (x) => x.Emails);
            foreach (var email in addEmails)
            {
                if (IsValidContactField(email))
                {
                    intent.PutExtra(ContactsContract.Intents.Insert.Email, email);
                }
            }
        }

        private void FillIntentWithAddresses(Contact contact, Intent intent, Contact updatingThis = null)
        {
            var addAddresses = GetValuesToAdd(contact, updatingThis, (x) => x.Addresses);
            foreach (var address in addAddresses)
            {
                if (IsValidContactField(address))
                {
                    intent.PutExtra(ContactsContract.Intents.Insert.Postal, address);
                }
            }
        }

        private void FillIntentWithFaxes(Contact contact, Intent intent, Contact updatingThis = null)
        {
            var addFaxes = GetValuesToAdd(contact, updatingThis, (x) => x.Faxes);
            foreach (var fax in addFaxes)
            {
                if (IsValidContactField(fax))
                {
                    // Faxes go in the secondary phone slot, tagged as work fax, which ReadContact
                    // sorts back into Faxes when reading.
                    intent.PutExtra(ContactsContract.Intents.Insert.SecondaryPhone, fax);
                    intent.PutExtra(ContactsContract.Intents.Insert.SecondaryPhoneType, (int)Android.Provider.PhoneDataKind.FaxWork);
                }
            }
        }

        private void FillIntentWithPhones(Contact contact, Intent intent, Contact updatingThis = null)
        {
            var addPhones = GetValuesToAdd(contact, updatingThis, (x) => x.Phones);
            foreach (var phone in addPhones)
            {
                if (IsValidContactField(phone))
                {
                    intent.PutExtra(ContactsContract.Intents.Insert.Phone, phone);
                }
            }
        }

        /// <summary>
        /// Every contact of the address book with its phone numbers; the first word of its name is
        /// the first name, the rest the last name.
        /// </summary>
        protected override System.Collections.Generic.List<ContactModel> GetContacts()
        {
            var thisActivity = (Xamarin.Forms.Forms.Context as MainActivity);
            var contentResolver = thisActivity.ContentResolver;
            var contacts = new System.Collections.Generic.List<ContactModel>();

            var cursor = contentResolver.Query(ContactsContract.Contacts.ContentUri, null, null, null, null);
            // For each contact row, a second query fetches its phone rows by raw contact id and
            // keeps the Data1 value of each; that cursor is closed before the next row.
            while (cursor.MoveToNext())
            {
                var id = cursor.GetString(cursor.GetColumnIndex(ContactsContract.Data.InterfaceConsts.NameRawContactId));
                var name = cursor.GetString(cursor.GetColumnIndex(ContactsContract.Data.InterfaceConsts.DisplayName)) ?? "";
                var phones = new System.Collections.Generic.List<string>();
                var cursorPhones = contentResolver.Query(ContactsContract.CommonDataKinds.Phone.ContentUri, null, "name_raw_contact_id = ?", new string[] { id }, null);
                while (cursorPhones.MoveToNext())
                {
                    phones.Add(cursorPhones.GetString(cursorPhones.GetColumnIndex(ContactsContract.Data.InterfaceConsts.Data1)));
                }
                cursorPhones.Close();

                // Splits at the first space only: "Ana Maria Lopez" gives first name "Ana" and
                // last name "Maria Lopez", and "Cher" gives "Cher" and "".
                var space = name.IndexOf(' ');
                contacts.Add(new ContactModel
                {
                    FirstName = space < 0 ? name : name.Substring(0, space),
                    LastName = space < 0 ? "" : name.Substring(space + 1),
                    Phones = phones
                });
            }
            cursor.Close();

            return contacts;
        }

        /// <summary>
        /// Looks for an address-book entry whose display name contains contact.Name or whose number
        /// equals any of its phones. It returns the first matching phone-data row, read fully by
        /// ReadContact, or null when nothing matches.
        /// </summary>
        protected override Contact TryToRecoverExistingContact(Contact contact)
        {
            var contactsURI = Android.Provider.ContactsContract.Contacts.ContentUri;
            var thisActivity = (Xamarin.Forms.Forms.Context as MainActivity);

            var telephoneFilter = "";
            var filterArgs = new System.Collections.Generic.List<string>();
            filterArgs.Add("%" + contact.Name + "%");
            // Each phone adds one PHONE_NUMBERS_EQUAL clause and one argument, so the arguments
            // stay aligned with the placeholders after the name pattern in slot one.
            foreach (var telephone in contact.Phones)
            {
                telephoneFilter = telephoneFilter + "(PHONE_NUMBERS_EQUAL(data1, ?) = 1) OR ";
                filterArgs.Add(telephone);
            }
            // With no phones the phone part becomes 1=0, so only the name can match. Otherwise the
            // trailing "OR " is cut: two phones give "(...= 1) OR (...= 1) " with filterArgs
            // ["%Ana%", p1, p2].
            if (contact.Phones.Count == 0)
            {
                telephoneFilter = "1=0";
            }
            else
            {
                telephoneFilter = telephoneFilter.Substring(0, telephoneFilter.Length - 3);
            }
            string queryFilter = "(display_name like ? OR (" + telephoneFilter + "))";
            // The query runs on phone data, so a contact without any phone number is not found by
            // name either.
            var cursor = thisActivity.ContentResolver.Query(ContactsContract.CommonDataKinds.Phone.ContentUri, null, queryFilter, filterArgs.ToArray(), null);
            try
            {
                if (cursor.MoveToFirst())
                {
                    return ReadContact(cursor);
                }
                else
                {
                    return null;
                }
            }
            finally
            {
                cursor.Close();
            }
        }

        /// <summary>
        /// Builds a full Contact from the current row of a phone-data cursor, then runs separate
        /// queries on the same raw contact id for phones, emails, postal addresses and websites.
        /// The caller keeps and closes the passed cursor.
        /// </summary>
        private Contact ReadContact(ICursor cursor)
        {
            var thisActivity = (Xamarin.Forms.Forms.Context as MainActivity);
            var contentResolver = thisActivity.ContentResolver;

            var returnContact = new Contact();
            returnContact.Id = cursor.GetLong(cursor.GetColumnIndex(ContactsContract.Data.InterfaceConsts.NameRawContactId)).ToString();
            returnContact.Name = cursor.GetString(cursor.GetColumnIndex(ContactsContract.Data.InterfaceConsts.DisplayName));

            //Read phones and faxes
            if (int.Parse(cursor.GetString(cursor.GetColumnIndex(ContactsContract.Data.InterfaceConsts.HasPhoneNumber))) > 0)
            {
                // Runs only when the row reports phone numbers. The type in Data2 picks the list:
                // the three fax kinds go to Faxes and every other type goes to Phones.
                var cursorPhones = contentResolver.Query(ContactsContract.CommonDataKinds.Phone.ContentUri, null, "name_raw_contact_id = ?", new string[] { returnContact.Id.ToString() }, null);
                while (cursorPhones.MoveToNext())
                {
                    var phone = cursorPhones.GetString(cursorPhones.GetColumnIndex(ContactsContract.Data.InterfaceConsts.Data1));
                    var type = (Android.Provider.PhoneDataKind)cursorPhones.GetInt(cursorPhones.GetColumnIndex(ContactsContract.Data.InterfaceConsts.Data2));
                    if (type == Android.Provider.PhoneDataKind.OtherFax ||
                           type == Android.Provider.PhoneDataKind.FaxWork ||
                           type == Android.Provider.PhoneDataKind.FaxHome)
                    {
                        returnContact.Faxes.Add(phone);
                    }
                    else
                    {
                        returnContact.Phones.Add(phone);
                    }
                }
                cursorPhones.Close();
            }

            //Read Emails
            var cursorMails = contentResolver.Query(ContactsContract.CommonDataKinds.Email.ContentUri, null, "name_raw_contact_id = ?", new string[] { returnContact.Id.ToString() }, null);
            while (cursorMails.MoveToNext())
            {
                var mail = cursorMails.GetString(cursorMails.GetColumnIndex(ContactsContract.Data.InterfaceConsts.Data1));
                returnContact.Emails.Add(mail);
            }
            cursorMails.Close();

            //Read Addresses
            string addressWhere = ContactsContract.Data.InterfaceConsts.NameRawContactId + " = ?" + " AND " + ContactsContract.Data.InterfaceConsts.Mimetype +
                " = ?";
            // Postal rows live in the generic data table, so the query filters by raw contact id
            // and the postal MIME type, and keeps the Data4 column of each row.
            string[] addressWhereParams = new string[] { returnContact.Id.ToString(), ContactsContract.CommonDataKinds.StructuredPostal.ContentItemType };
            var cursorAddress = contentResolver.Query(ContactsContract.Data.ContentUri, null, addressWhere, addressWhereParams, null);
            while (cursorAddress.MoveToNext())
            {
                var address = cursorAddress.GetString(cursorAddress.GetColumnIndex(ContactsContract.Data.InterfaceConsts.Data4));
                returnContact.Addresses.Add(address);
            }
            cursorAddress.Close();

            //Read Websites
            string websiteWhere = ContactsContract.Data.InterfaceConsts.Mimetype + "=?" + " AND " + ContactsContract.Data.InterfaceConsts.NameRawContactId + "=?";
            // Website rows are filtered the same way, with the parameters in MIME type then id
            // order to match the placeholders.
            string[] websiteWhereParams = new[] { ContactsContract.CommonDataKinds.Website.ContentItemType, returnContact.Id.ToString() };

            var cursorWebsites = contentResolver.Query(ContactsContract.Data.ContentUri, null, websiteWhere, websiteWhereParams, null);
            while (cursorWebsites.MoveToNext())
            {
                var web = cursorWebsites.GetString(cursorWebsites.GetColumnIndex(ContactsContract.Data.InterfaceConsts.Data1));
                returnContact.WebSites.Add(web);
            }
            cursorWebsites.Close();

            return returnContact;
        }

        /// <summary>
        /// Shows a yes/no dialog and returns true only for yes; no gives false.
        /// </summary>
        protected override async System.Threading.Tasks.Task<bool> AskUserIfHeWantsToUpdateTheExistingContact()
        {
            bool result = false;
            System.Threading.ManualResetEventSlim optionSelectedItem = new System.Threading.ManualResetEventSlim(false);

            var alert = new AlertDialog.Builder(Xamarin.Forms.Forms.Context);
            var texts = Xamarin.Forms.DependencyService.Get<ILocalizationService>();
            alert.SetMessage(texts.Translate("QuestionContactExistsDoYouWantToUpdate"));
            alert.SetPositiveButton(texts.Translate("Yes"), (sender, args) => 
            {
                result = true;
                optionSelectedItem.Set();
                return;
            });
            alert.SetNegativeButton(texts.Translate("No"), (senderAlert, args) =>
            {
                result = false;
                optionSelectedItem.Set();
                return;
            });
            optionSelectedItem.Reset();
            // Dismissing the dialog with back or a tap outside it answers no.
            alert.Show().CancelEvent += (senderCancel, args) =>
            {
                result = false;
                optionSelectedItem.Set();
            };

            // Waiting inside Task.Run keeps the calling thread free to run the dialog callbacks,
            // each of which sets result before signalling.
            await System.Threading.Tasks.Task.Run(() => optionSelectedItem.Wait());

            return result;
        }

        /// <summary>
        /// Returns the digits of a phone number from a contact the user picks, or throws
        /// ContactException when READ_CONTACTS is not granted.
        /// </summary>
        public override async System.Threading.Tasks.Task<string> LaunchAgend()
        {
            if (await PermissionHelper.Instance.CheckPermission(Android.Manifest.Permission.ReadContacts))
            {
                var currentActivity = (Xamarin.Forms.Forms.Context as MainActivity);
                string telephoneNumber = "";
                // The handler is set up before the picker starts; its callback stores the number
                // in telephoneNumber, which is returned after AwaitTask completes.
                var awaitResult = new MainActivityResultAwaitHandler(currentActivity, (object s, ActivityResultEventArgs e) => { telephoneNumber = TelephoneNumber_ActivityResult(s, e); });

                var intent = new Intent(Intent.ActionPick);
                intent.SetType("vnd.android.cursor.dir/contact");
                var launchContactAgend = 100;
                currentActivity.StartActivityForResult(intent, launchContactAgend);
                await awaitResult.AwaitTask;
                return telephoneNumber;
            }
            else
            {
                throw new Ixtania.XForms.Data.Exceptions.ContactException();
            }
        }

        /// <summary>
        /// Turns a picker result into a number: a cancelled pick or a missing data URI gives "".
        /// Otherwise the chosen contact's raw contact id selects its phone rows, and the loop keeps
        /// the Data1 of the last row.
        /// </summary>
        private string TelephoneNumber_ActivityResult(object sender, ActivityResultEventArgs e)
        {
            var telephone = "";
            var thisActivity = (Xamarin.Forms.Forms.Context as MainActivity);
            var contentResolver = thisActivity.ContentResolver;
            string[] projection = new[] { ContactsContract.Data.InterfaceConsts.NameRawContactId };
            if (e != null && e.Data != null && e.Data.Data != null)
            {
                var contactUri = e.Data.Data;
                var cursor = contentResolver.Query(contactUri, projection, null, null, null);

                if (cursor != null && cursor.MoveToFirst())
                {
                    var id = cursor.GetString(cursor.GetColumnIndex(projection[0]));

                    var cursorPhones = contentResolver.Query(ContactsContract.CommonDataKinds.Phone.ContentUri, null, "name_raw_contact_id = ?", new string[] { id }, null);

                    while (cursorPhones.MoveToNext())
                    {
                        telephone = cursorPhones.GetString(cursorPhones.GetColumnIndex(ContactsContract.Data.InterfaceConsts.Data1));
                    }
                    cursorPhones.Close();
                }
                cursor?.Close();
            }
            var trimmedPhone = "";
            if (!String.IsNullOrEmpty(telephone))
            {
                // Keeps only digits, so "+34 600-12 34" becomes "346001234".
                trimmedPhone = new string(telephone.ToCharArray().Where(c => Char.IsDigit(c)).ToArray());
            }

            return trimmedPhone;
        }
    }
}

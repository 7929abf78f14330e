// Stand-in of Android.Provider and Android.Database: the contacts contract, a contacts provider
// over the emulated device's contacts (with the SQL selections that apps pass it), cursors, and
// the secure settings.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Android.Database;
using Uri = Android.Net.Uri;

namespace Android.Database
{
    public interface ICursor : IDisposable
    {
        bool MoveToFirst();
        bool MoveToNext();
        int GetColumnIndex(string columnName);
        string GetString(int columnIndex);
        long GetLong(int columnIndex);
        int GetInt(int columnIndex);
        void Close();
    }
}

namespace Android.Provider
{
    public enum PhoneDataKind
    {
        Home = 1,
        Mobile = 2,
        Work = 3,
        FaxWork = 4,
        FaxHome = 5,
        OtherFax = 13
    }

    public sealed class ContactsContract
    {
        private const string Authority = "content://com.android.contacts";

        public static class Contacts
        {
            public const string ContentItemType = "vnd.android.cursor.item/contact";
            public static Uri ContentUri => Uri.Parse(Authority + "/contacts");

            public static Uri GetLookupUri(long contactId, string lookupKey)
            {
                return Uri.Parse(Authority + "/contacts/lookup/" + lookupKey + "/" + contactId);
            }
        }

        public static class Data
        {
            public static Uri ContentUri => Uri.Parse(Authority + "/data");

            public static class InterfaceConsts
            {
                public const string Data1 = "data1";
                public const string Data2 = "data2";
                public const string Data4 = "data4";
                public const string DisplayName = "display_name";
                public const string HasPhoneNumber = "has_phone_number";
                public const string LookupKey = "lookup";
                public const string Mimetype = "mimetype";
                public const string NameRawContactId = "name_raw_contact_id";
            }
        }

        public static class Intents
        {
            public static class Insert
            {
                public const string Name = "name";
                public const string Email = "email";
                public const string Postal = "postal";
                public const string Phone = "phone";
                public const string SecondaryPhone = "secondary_phone";
                public const string SecondaryPhoneType = "secondary_phone_type";
                public const string Data = "data";
            }
        }

        public static class CommonDataKinds
        {
            public static class Phone
            {
                public const string ContentItemType = "vnd.android.cursor.item/phone_v2";
                public static Uri ContentUri => Uri.Parse(Authority + "/data/phones");
            }

            public static class Email
            {
                public const string ContentItemType = "vnd.android.cursor.item/email_v2";
                public static Uri ContentUri => Uri.Parse(Authority + "/data/emails");
            }

            public static class Website
            {
                public const string ContentItemType = "vnd.android.cursor.item/website";
            }

            public static class StructuredPostal
            {
                public const string ContentItemType = "vnd.android.cursor.item/postal-address_v2";
            }
        }
    }

    public sealed class Settings
    {
        public sealed class Secure
        {
            public const string AndroidId = "android_id";

            /// <summary>
            /// The device's ANDROID_ID is made once per data folder and kept there.
            /// </summary>
            public static string GetString(Content.ContentResolver resolver, string name)
            {
                // Only ANDROID_ID is known here; any other setting name gives null, where Android
                // returns that setting's stored value.
                if (name != AndroidId)
                {
                    return null;
                }
                var path = Path.Combine(Emulator.DataDirectory, AndroidId);
                if (!File.Exists(path))
                {
                    File.WriteAllText(path, Guid.NewGuid().ToString("N").Substring(0, 16));
                }
                return File.ReadAllText(path);
            }
        }
    }

    /// <summary>
    /// The device's contacts as the provider's data table: one row per phone, email, address or
    /// web of each contact, each with the contact's id, name and lookup key.
    /// </summary>
    public class ContactsProvider
    {
        private static readonly string[] Columns = { "_id", "name_raw_contact_id", "display_name", "lookup", "has_phone_number", "mimetype", "data1", "data2", "data4" };
        private readonly List<Dictionary<string, string>> rows = new List<Dictionary<string, string>>();
        private long lastId;

        /// <summary>
        /// Adds a contact and returns its id. Phones are (number, PhoneDataKind) pairs.
        /// </summary>
        public long Add(string name, IEnumerable<(string Number, PhoneDataKind Kind)> phones = null, IEnumerable<string> emails = null,
            IEnumerable<string> addresses = null, IEnumerable<string> webs = null)
        {
            lock (rows)
            {
                long contact = ++lastId;
                var hasPhone = phones != null && phones.Any() ? "1" : "0";
                void Row(string mimetype, string data1, string data2 = null, string data4 = null)
                {
                    rows.Add(new Dictionary<string, string>
                    {
                        ["_id"] = (rows.Count + 1).ToString(),
                        ["name_raw_contact_id"] = contact.ToString(),
                        ["display_name"] = name,
                        ["lookup"] = "lookup-" + contact,
                        ["has_phone_number"] = hasPhone,
                        ["mimetype"] = mimetype,
                        ["data1"] = data1,
                        ["data2"] = data2,
                        ["data4"] = data4
                    });
                }
                // The contact's own row sits in the data table with the contact item type as its
                // mimetype; Android's data table has no such row and keeps names as
                // structured-name rows.
                Row(ContactsContract.Contacts.ContentItemType, name);
                foreach (var phone in phones ?? new (string, PhoneDataKind)[0])
                {
                    Row(ContactsContract.CommonDataKinds.Phone.ContentItemType, phone.Number, ((int)phone.Kind).ToString());
                }
                foreach (var email in emails ?? new string[0])
                {
                    Row(ContactsContract.CommonDataKinds.Email.ContentItemType, email);
                }
                foreach (var address in addresses ?? new string[0])
                {
                    Row(ContactsContract.CommonDataKinds.StructuredPostal.ContentItemType, address, null, address);
                }
                foreach (var web in webs ?? new string[0])
                {
                    Row(ContactsContract.CommonDataKinds.Website.ContentItemType, web);
                }
                return contact;
            }
        }

        internal ICursor Query(Uri uri, string[] projection, string selection, string[] selectionArgs)
        {
            var path = uri.ToString();
            IEnumerable<Dictionary<string, string>> table;
            lock (rows)
            {
                table = rows.ToList();
            }
            if (path == ContactsContract.CommonDataKinds.Phone.ContentUri.ToString())
            {
                table = table.Where(x => x["mimetype"] == ContactsContract.CommonDataKinds.Phone.ContentItemType);
            }
            else if (path == ContactsContract.CommonDataKinds.Email.ContentUri.ToString())
            {
                table = table.Where(x => x["mimetype"] == ContactsContract.CommonDataKinds.Email.ContentItemType);
            }
            else if (path.StartsWith(ContactsContract.Contacts.ContentUri.ToString()))
            {
                // These rows keep the data row's _id, not the contact id that Android's contacts
                // table gives as _id; the contact id is only in name_raw_contact_id.
                table = table.Where(x => x["mimetype"] == ContactsContract.Contacts.ContentItemType);
                if (path != ContactsContract.Contacts.ContentUri.ToString())
                {
                    table = table.Where(x => x["name_raw_contact_id"] == uri.LastPathSegment);
                }
            }
            else if (path != ContactsContract.Data.ContentUri.ToString())
            {
                return null;
            }
            if (!string.IsNullOrEmpty(selection))
            {
                var where = new Selection(selection, selectionArgs ?? new string[0]);
                table = table.Where(where.Matches);
            }
            // A projection column that no row has gives null values here, where Android rejects an
            // unknown column with an exception.
            return new Cursor(projection ?? Columns, table.ToList());
        }

        /// <summary>
        /// A WHERE clause of the forms apps send: comparisons with = and LIKE of columns, numbers
        /// and ? arguments, PHONE_NUMBERS_EQUAL(column, ?), joined by AND and OR, in parentheses.
        /// </summary>
        private class Selection
        {
            private readonly List<string> tokens;
            private readonly string[] arguments;
            private int position;
            private int argument;
            private Dictionary<string, string> row;

            public Selection(string text, string[] arguments)
            {
                // Only =, LIKE, AND, OR, parentheses, commas, ? and PHONE_NUMBERS_EQUAL are
                // understood; quoted strings, NULL tests and SQLite's other operators are not
                // parsed as SQL.
                tokens = Regex.Matches(text, @"\w+|\?|=|\(|\)|,").Select(x => x.Value).ToList();
                this.arguments = arguments;
            }

            public bool Matches(Dictionary<string, string> candidate)
            {
                row = candidate;
                position = 0;
                argument = 0;
                return Or();
            }

            private string Next => position < tokens.Count ? tokens[position] : null;

            private bool Or()
            {
                bool result = And();
                while (string.Equals(Next, "OR", StringComparison.OrdinalIgnoreCase))
                {
                    position++;
                    result |= And();
                }
                return result;
            }

            private bool And()
            {
                bool result = Term();
                while (string.Equals(Next, "AND", StringComparison.OrdinalIgnoreCase))
                {
                    position++;
                    result &= Term();
                }
                return result;
            }

            private bool Term()
            {
                if (Next == "(")
                {
                    position++;
                    bool result = Or();
                    position++;
                    return result;
                }
                string left = Operand(), op = tokens[position++], right = Operand();
                if (string.Equals(op, "LIKE", StringComparison.OrdinalIgnoreCase))
                {
                    var pattern = "^" + Regex.Escape(right ?? "").Replace("%", ".*").Replace("_", ".") + "$";
                    return left != null && Regex.IsMatch(left, pattern, RegexOptions.IgnoreCase);
                }
                return left == right;
            }

            private string Operand()
            {
                var token = tokens[position++];
                if (token == "?")
                {
                    return arguments[argument++];
                }
                if (string.Equals(token, "PHONE_NUMBERS_EQUAL", StringComparison.OrdinalIgnoreCase))
                {
                    position++;
                    string a = Operand();
                    position++;
                    string b = Operand();
                    position++;
                    // Numbers match only when all their digits agree, so a number with a country
                    // code does not match the same number without it, which Android's loose
                    // comparison accepts.
                    return Digits(a) != "" && Digits(a) == Digits(b) ? "1" : "0";
                }
                return row.TryGetValue(token, out var value) ? value : token;
            }

            private static string Digits(string number)
            {
                return new string((number ?? "").Where(char.IsDigit).ToArray());
            }
        }

        private class Cursor : Java.Lang.Object, ICursor
        {
            private readonly string[] columns;
            private readonly List<Dictionary<string, string>> rows;
            private int position = -1;

            public Cursor(string[] columns, List<Dictionary<string, string>> rows)
            {
                this.columns = columns;
                this.rows = rows;
            }

            public bool MoveToFirst()
            {
                position = 0;
                return rows.Count > 0;
            }

            public bool MoveToNext()
            {
                position++;
                return position < rows.Count;
            }

            public int GetColumnIndex(string columnName)
            {
                return Array.IndexOf(columns, columnName);
            }

            public string GetString(int columnIndex)
            {
                // Reading before MoveToFirst or past the last row throws
                // ArgumentOutOfRangeException, where Android throws
                // CursorIndexOutOfBoundsException.
                return rows[position].TryGetValue(columns[columnIndex], out var value) ? value : null;
            }

            public long GetLong(int columnIndex)
            {
                return long.Parse(GetString(columnIndex) ?? "0");
            }

            public int GetInt(int columnIndex)
            {
                return int.Parse(GetString(columnIndex) ?? "0");
            }

            public void Close()
            {
            }
        }
    }
}

/*
 * Tests the preference base class through an in-memory subclass: a model stored with SetKey reads
 * back through GetKey. When the stored string is malformed, GetKey is expected to return null and
 * blank the stored entry, and a missing key also gives null.
 */
using System.Collections.Generic;
using Ixtania.XForms.Data.Interfaces.User.Model;
using Ixtania.XForms.Data.Platform;
using Xunit;

namespace Ixtania.Tests.Data
{
    public class GenericPreferencesServiceTests
    {
        /// <summary>
        /// Replaces platform storage with a public dictionary, so the test can plant raw strings
        /// and inspect what the base class writes back.
        /// </summary>
        private class MemoryPreferences : GenericPreferencesService
        {
            public readonly Dictionary<string, string> Values = new Dictionary<string, string>();

            public override string GetRawKey(string key, string defaultValue)
            {
                // Returns the caller's default when the key is absent, which is the path the
                // "missing" assertion exercises.
                return Values.TryGetValue(key, out var value) ? value : defaultValue;
            }

            public override void SetRawKey(string key, string value)
            {
                Values[key] = value;
            }

            public override bool ContainsKey(string key)
            {
                return Values.ContainsKey(key);
            }
        }

        [Fact]
        public void StoredValueRoundTripsAndACorruptOneIsCleared()
        {
            var preferences = new MemoryPreferences();

            preferences.SetKey("Login.preferences", new SessionDataModel { USER_NAME = "ana", ID_SESION = "S1" });
            Assert.Equal("S1", preferences.GetKey<SessionDataModel>("Login.preferences").ID_SESION);

            // Overwrites the serialized entry directly, bypassing SetKey, to simulate a corrupt
            // stored value.
            preferences.Values["Login.preferences"] = "{not json";
            Assert.Null(preferences.GetKey<SessionDataModel>("Login.preferences"));
            // The failed read is expected to reset the raw entry to an empty string rather than
            // remove the key.
            Assert.Equal("", preferences.Values["Login.preferences"]);
            Assert.Null(preferences.GetKey<SessionDataModel>("missing"));
        }
    }
}

/*
 * Base for location failures; catching it also catches the not-found, timed-out, cancelled and
 * settings subtypes.
 */
using System;

namespace Ixtania.XForms.Data.Exceptions
{
    public class LocationException : Exception {

        public LocationException() {}

        public LocationException(string message) : base(message) {}

        public LocationException(string message, Exception inner) : base (message, inner) {}
    }
}

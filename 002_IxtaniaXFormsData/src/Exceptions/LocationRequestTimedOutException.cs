/*
 * Caught by any LocationException handler; it holds no state of its own and its constructors only
 * forward their arguments.
 */
using System;

namespace Ixtania.XForms.Data.Exceptions
{
    public class LocationRequestTimedOutException : LocationException {

        public LocationRequestTimedOutException() {}

        public LocationRequestTimedOutException(string message) : base(message) {}

        public LocationRequestTimedOutException(string message, Exception inner) : base (message, inner) {}
    }
}

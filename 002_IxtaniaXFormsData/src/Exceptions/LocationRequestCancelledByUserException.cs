/*
 * Derives from LocationException, so location handlers catch it too; it adds no fields and passes
 * message and inner exception straight to the base.
 */
using System;

namespace Ixtania.XForms.Data.Exceptions
{
    public class LocationRequestCancelledByUserException : LocationException {

        public LocationRequestCancelledByUserException() {}

        public LocationRequestCancelledByUserException(string message) : base(message) {}

        public LocationRequestCancelledByUserException(string message, Exception inner) : base (message, inner) {}
    }
}

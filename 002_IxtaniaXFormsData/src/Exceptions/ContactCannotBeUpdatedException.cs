/*
 * A ContactException subtype, so a handler for ContactException also catches it; the constructors
 * only forward message and inner exception.
 */
using System;

namespace Ixtania.XForms.Data.Exceptions
{
    public class ContactCannotBeUpdatedException : ContactException {

        public ContactCannotBeUpdatedException() {}

        public ContactCannotBeUpdatedException(string message) : base(message) {}

        public ContactCannotBeUpdatedException(string message, Exception inner) : base (message, inner) {}
    }
}

/*
 * Base for contact failures, with the usual constructors forwarding message and inner exception to
 * Exception.
 */
using System;

namespace Ixtania.XForms.Data.Exceptions
{
    public class ContactException : Exception {

        public ContactException() {}

        public ContactException(string message) : base(message) {}

        public ContactException(string message, Exception inner) : base (message, inner) {}
    }
}

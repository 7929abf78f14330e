/*
 * A LocationException subtype with no extra state; its constructors forward the message and inner
 * exception unchanged.
 */
using System;

namespace Ixtania.XForms.Data.Exceptions
{
    public class LocationNotFoundException : LocationException {

        public LocationNotFoundException() {}

        public LocationNotFoundException(string message) : base(message) {}

        public LocationNotFoundException(string message, Exception inner) : base (message, inner) {}
    }
}

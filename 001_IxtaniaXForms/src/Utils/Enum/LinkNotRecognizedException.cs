/*
 * Signals that a link was not recognized; the three constructors follow the standard Exception
 * pattern.
 */
using System;

namespace Ixtania.XForms.Utils.Enum
{
    public class LinkNotRecognizedException : Exception
    {
        public LinkNotRecognizedException() { }

        public LinkNotRecognizedException(string message) : base(message) { }

        public LinkNotRecognizedException(string message, Exception innerException) : base(message, innerException) { }
    }
}

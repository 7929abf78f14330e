/*
 * A LocationException subtype, so location handlers catch it; it adds nothing, and each
 * constructor hands its arguments to the base.
 */
using System;

namespace Ixtania.XForms.Data.Exceptions
{
    public class LocationSettingsCantBeShownException : LocationException {

        public LocationSettingsCantBeShownException() {}

        public LocationSettingsCantBeShownException(string message) : base(message) {}

        public LocationSettingsCantBeShownException(string message, Exception inner) : base (message, inner) {}
    }
}

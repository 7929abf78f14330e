/*
 * Built for HTTP 504; inside this namespace the name refers to this class, not
 * System.TimeoutException.
 */
using Ixtania.XForms.Data.Interfaces.Common.Model;

namespace Ixtania.XForms.Data.Exceptions
{
    public class TimeoutException : BaseWebServiceException {

        public TimeoutException(ControlData webServiceControlData) : base(webServiceControlData) {}
    }
}

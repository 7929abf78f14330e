/*
 * Built by WebServiceExceptionFactory for HTTP 401 (Unauthorized), with the body's control block.
 */
using Ixtania.XForms.Data.Interfaces.Common.Model;

namespace Ixtania.XForms.Data.Exceptions
{
    public class PasswordErrorException : BaseWebServiceException {

        public PasswordErrorException(ControlData webServiceControlData) : base(webServiceControlData) {}
    }
}

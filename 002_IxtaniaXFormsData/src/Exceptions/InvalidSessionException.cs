/*
 * Built by WebServiceExceptionFactory for HTTP 406 (NotAcceptable), with the body's control block.
 */
using Ixtania.XForms.Data.Interfaces.Common.Model;

namespace Ixtania.XForms.Data.Exceptions
{
    public class InvalidSessionException : BaseWebServiceException {

        public InvalidSessionException(ControlData webServiceControlData) : base(webServiceControlData) {}
    }
}

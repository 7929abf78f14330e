/*
 * Built by WebServiceExceptionFactory for HTTP 400 (BadRequest), with the body's control block.
 */
using Ixtania.XForms.Data.Interfaces.Common.Model;

namespace Ixtania.XForms.Data.Exceptions
{
    public class ResponseErrorException : BaseWebServiceException {

        public ResponseErrorException(ControlData webServiceControlData) : base(webServiceControlData) {}
    }
}

/*
 * Built by WebServiceExceptionFactory for HTTP 500, with the control block from the response body.
 */
using Ixtania.XForms.Data.Interfaces.Common.Model;

namespace Ixtania.XForms.Data.Exceptions
{
    public class InternalServerErrorException : BaseWebServiceException {

        public InternalServerErrorException(ControlData webServiceControlData) : base(webServiceControlData) {}
    }
}

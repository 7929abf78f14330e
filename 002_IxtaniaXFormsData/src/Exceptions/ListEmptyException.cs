/*
 * Built for HTTP 206 by WebServiceExceptionFactory and by AdminService for its not-found reply.
 */
using Ixtania.XForms.Data.Interfaces.Common.Model;

namespace Ixtania.XForms.Data.Exceptions
{
    public class ListEmptyException : BaseWebServiceException {

        public ListEmptyException(ControlData webServiceControlData) : base(webServiceControlData) {}
    }
}

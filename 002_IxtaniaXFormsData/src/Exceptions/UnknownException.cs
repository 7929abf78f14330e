/*
 * Built by WebServiceExceptionFactory for any status it does not list, such as 404.
 */
using Ixtania.XForms.Data.Interfaces.Common.Model;

namespace Ixtania.XForms.Data.Exceptions {
    public class UnknownException : BaseWebServiceException {

        public UnknownException(ControlData webServiceControlData) : base(webServiceControlData) {}
    }
}

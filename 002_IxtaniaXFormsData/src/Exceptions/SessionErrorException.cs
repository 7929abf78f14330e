/*
 * Carries a web service control block, whose Des_Resultado becomes the exception message.
 */
using Ixtania.XForms.Data.Interfaces.Common.Model;

namespace Ixtania.XForms.Data.Exceptions
{
    public class SessionErrorException : BaseWebServiceException {

        public SessionErrorException(ControlData webServiceControlData) : base(webServiceControlData) {}
    }
}

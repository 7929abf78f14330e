/*
 * Built by WebServiceExceptionFactory for HTTP 301 from the full body, so Redireccion is set; the
 * ControlData constructor leaves it null.
 */
using Ixtania.XForms.Data.Interfaces.Common.Model;

namespace Ixtania.XForms.Data.Exceptions
{
    public class RedirectException : BaseWebServiceException {

        public RedirectException(ControlData webServiceControlData) : base(webServiceControlData) {}

        public RedirectException(CaptureControlData webServiceCaptureControlData) : base(webServiceCaptureControlData) {}
    }
}

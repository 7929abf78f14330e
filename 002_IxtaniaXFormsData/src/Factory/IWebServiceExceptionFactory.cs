/*
 * Maps an HTTP response to a web service exception: GetException returns it, and
 * CheckExceptionAndThrow throws it.
 */
using Ixtania.XForms.Data.Exceptions;
using System.Net.Http;
using System.Threading.Tasks;

namespace Ixtania.XForms.Data.Factory {
    public interface IWebServiceExceptionFactory {

        Task<BaseWebServiceException> GetException(HttpResponseMessage responseMessage);
        Task CheckExceptionAndThrow(HttpResponseMessage responseMessage);
    }
}

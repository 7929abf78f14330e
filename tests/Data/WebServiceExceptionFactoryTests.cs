/*
 * Checks how WebServiceExceptionFactory turns HTTP responses into typed exceptions. Each listed
 * status must yield its own exception type, and the message, result code and toast come from the
 * Control block whether it is nested or sent at top level. Unlisted statuses fall to
 * UnknownException. A 200 yields no exception and CheckExceptionAndThrow returns quietly, while a
 * 301 throws a RedirectException carrying the Redireccion link fields.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Ixtania.XForms.Data.Exceptions;
using Ixtania.XForms.Data.Factory;
using Xunit;

namespace Ixtania.Tests.Data
{
    public class WebServiceExceptionFactoryTests
    {
        /// <summary>
        /// Both shapes hold the same control fields, and the theory feeds each one to prove the
        /// factory accepts either layout.
        /// </summary>
        private const string WRAPPED = "{\"Control\":{\"Resultado\":0,\"Cod_Resultado\":7,\"Des_Resultado\":\"fallo\",\"Toast\":\"aviso\"}}";
        private const string BARE = "{\"Resultado\":0,\"Cod_Resultado\":7,\"Des_Resultado\":\"fallo\",\"Toast\":\"aviso\"}";

        /// <summary>
        /// Casts the status from int, so nonstandard codes such as 418 can be built.
        /// </summary>
        private static HttpResponseMessage Response(int status, string body)
        {
            return new HttpResponseMessage((HttpStatusCode)status) { Content = new StringContent(body) };
        }

        [Theory]
        [InlineData(206, typeof(ListEmptyException))]
        [InlineData(400, typeof(ResponseErrorException))]
        [InlineData(401, typeof(PasswordErrorException))]
        [InlineData(406, typeof(InvalidSessionException))]
        [InlineData(500, typeof(InternalServerErrorException))]
        [InlineData(504, typeof(Ixtania.XForms.Data.Exceptions.TimeoutException))]
        [InlineData(204, typeof(UnknownException))]
        [InlineData(418, typeof(UnknownException))]
        public async Task EachErrorStatusGivesItsExceptionWithTheControlBlock(int status, Type expected)
        {
            var factory = new WebServiceExceptionFactory();

            foreach (var body in new[] { WRAPPED, BARE })
            {
                BaseWebServiceException e = await factory.GetException(Response(status, body));

                Assert.IsType(expected, e);
                Assert.Equal("fallo", e.Message);
                Assert.Equal(7, e.Control.Cod_Resultado);
                Assert.Equal("aviso", e.Control.Toast);
                // Error responses carry no redirect target; only the 301 case below fills
                // Redireccion.
                Assert.Null(e.Redireccion);
            }
        }

        [Fact]
        public async Task AnErrorWithoutABodyStillGivesItsException()
        {
            // An empty body must not stop classification, so the status alone decides the type
            // here.
            Assert.IsType<UnknownException>(await new WebServiceExceptionFactory().GetException(Response(204, "")));
        }

        [Fact]
        public async Task OkIsNoErrorAndRedirectCarriesItsLink()
        {
            var factory = new WebServiceExceptionFactory();

            Assert.Null(await factory.GetException(Response(200, "{}")));
            // Completes without throwing for 200, matching GetException returning null.
            await factory.CheckExceptionAndThrow(Response(200, "{}"));

            // Uses the nested shape, with the link data in a sibling Redireccion object.
            var redirect = Response(301, "{\"Control\":{\"Resultado\":0,\"Des_Resultado\":\"redirige\"},"
                + "\"Redireccion\":{\"LINT\":\"TO_FICHA_EMP\",\"LINT_KEY\":\"B1\",\"LINT_NAME\":\"Acme\"}}");
            var e = await Assert.ThrowsAsync<RedirectException>(() => factory.CheckExceptionAndThrow(redirect));
            Assert.Equal("redirige", e.Message);
            Assert.Equal("TO_FICHA_EMP", e.Redireccion.LINT);
            Assert.Equal("B1", e.Redireccion.LINT_KEY);
            Assert.Equal("Acme", e.Redireccion.LINT_NAME);
        }
    }
}

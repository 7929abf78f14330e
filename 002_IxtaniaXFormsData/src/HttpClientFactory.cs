/*
 * Hands out one shared HttpClient that all services send through, created on the first request.
 * Automatic redirects are turned off on its handler, so redirect responses reach the exception
 * handling unchanged.
 */
using System.Net.Http;
using Ixtania.XForms.Data.Interfaces.Platform;
using System.Threading.Tasks;

[assembly: Xamarin.Forms.Dependency(typeof(Ixtania.XForms.Data.HttpClientFactory))]
namespace Ixtania.XForms.Data
{
		/// <summary>
		/// HTTP client factory.
		/// </summary>
		public class HttpClientFactory: IHttpClientFactory
		{
				/// <summary>
				/// Passes each request straight to the base handler and adds no behavior.
				/// </summary>
				private class WebServiceHttpClientHandler : HttpClientHandler
				{
					protected override Task<HttpResponseMessage> SendAsync (HttpRequestMessage request, System.Threading.CancellationToken cancellationToken)
					{
						

						return base.SendAsync (request, cancellationToken);
					}
				}
				private static HttpClient httpClient;

				public  HttpClientFactory()
				{
				}

				/// <summary>
				/// Returns a default HttpClient as a singleton.
				/// </summary>
				/// <returns>The default.</returns>
				public HttpClient Default()
				{
						if (httpClient == null) {
								// With AllowAutoRedirect false, 3xx responses are returned as they
								// are instead of being followed.
								httpClient = new HttpClient(new WebServiceHttpClientHandler() {
										AllowAutoRedirect = false
								});

					
						}

						return httpClient;
				}
		}
}

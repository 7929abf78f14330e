/*
 * Supplies the HttpClient that callers use, through its single Default method.
 */
using System.Net.Http;

namespace Ixtania.XForms.Data {
  public interface IHttpClientFactory {

    HttpClient Default();
  }
}

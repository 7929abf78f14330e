/*
 * Fetches the decoder literals from decoder/literales through GetAsync with null parameters, so
 * unlike the other services no user or session identifiers are added.
 */
using Ixtania.XForms.Data.Interfaces.Decoder;
using Ixtania.XForms.Data.Interfaces.Decoder.Model;
using System.Net.Http;
using System.Threading.Tasks;

[assembly: Xamarin.Forms.Dependency(typeof(Ixtania.XForms.Data.Decoder.DecoderService))]
namespace Ixtania.XForms.Data.Decoder {
  public class DecoderService : BaseService, IDecoderService {

    private const string GET_LITERALS_URI = "decoder/literales";

    public async Task<DecoderResult> GetLiterals() {
      return await GetAsync<DecoderResult>(GET_LITERALS_URI, null);
    }
  }
}

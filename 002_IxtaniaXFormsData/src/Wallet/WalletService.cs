/*
 * Sends wallet add and query requests to vigilancia/alta and vigilancia/consulta through GetAsync,
 * each carrying user and session identifiers and the company CIF.
 */
using System;
using Ixtania.XForms.Data.Interfaces.Wallet;
using System.Net.Http;
using System.Threading.Tasks;

[assembly: Xamarin.Forms.Dependency(typeof(Ixtania.XForms.Data.Wallet.WalletService))]
namespace Ixtania.XForms.Data.Wallet {
  public class WalletService : BaseService, IWalletService {

    private const string ADD_TO_WALLET_URI = "vigilancia/alta";
    private const string GET_FROM_WALLET_URI = "vigilancia/consulta";

    public async Task<WalletResult> AddToWallet(WalletRequestModel model) {

      var parameters = new UrlParameters();
      // Session values are read without a null check, so a call made without SessionData throws;
      // Level goes out as n.
      parameters.Add("u", sSessionService.SessionData.COD_USUARIO);
      parameters.Add("s", sSessionService.SessionData.ID_SESION);
      parameters.Add("cif", model.Company_CIF);
      parameters.Add("n", model.Level);

      return await GetAsync<WalletResult>(ADD_TO_WALLET_URI, parameters);
    }

    public async Task<WalletResult> GetFromWallet(string nif) {

      var parameters = new UrlParameters();
      parameters.Add("u", sSessionService.SessionData.COD_USUARIO);
      parameters.Add("s", sSessionService.SessionData.ID_SESION);
      // The nif argument is sent under the cif key, the same key AddToWallet uses.
      parameters.Add("cif", nif);

      return await GetAsync<WalletResult>(GET_FROM_WALLET_URI, parameters);
    }
  }
}

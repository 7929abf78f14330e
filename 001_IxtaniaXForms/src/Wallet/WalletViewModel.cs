using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ixtania.XForms.Data.Interfaces.Wallet;
using Ixtania.XForms.ViewModels.Base;
using Xamarin.Forms;

namespace Ixtania.XForms.Wallet
{
    /// <summary>
    /// The watch levels that the wallet offers for the company with the given NIF, loaded when the
    /// model is made; the one selected is sent when the company is added.
    /// </summary>
    public class WalletViewModel : BaseViewModel
    {
        private static readonly IWalletService sWalletService = DependencyService.Get<IWalletService>();

        private readonly string nif;
        private IEnumerable<WalletServicesModel> options;

        public WalletViewModel(string nif)
        {
            this.nif = nif;
            Load();
        }

        public IEnumerable<WalletServicesModel> Options
        {
            get { return options; }
            private set { SetProperty(ref options, value); }
        }

        public async void Load()
        {
            IsBusy = true;
            try
            {
                Options = (await sWalletService.GetFromWallet(nif))?.Vigilancia;
            }
            catch (Exception)
            {
                Options = new List<WalletServicesModel>();
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// With no option selected the default level is sent. True when the service accepted it.
        /// </summary>
        public async Task<bool> AddToWallet()
        {
            IsBusy = true;
            try
            {
                var selected = Options?.FirstOrDefault(x => x.Seleccionado == "1");
                var result = await sWalletService.AddToWallet(new WalletRequestModel(nif, selected?.Servicio ?? WalletRequestModel.DEFAULT_LEVEL));
                return result?.Control != null && result.Control.IsOk;
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}

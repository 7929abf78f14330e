using System.Threading.Tasks;
using Ixtania.XForms.Data.Interfaces.DemandResearch;
using Ixtania.XForms.ViewModels.Base;
using Xamarin.Forms;

namespace Ixtania.XForms.Research
{
    /// <summary>
    /// A request to research the company with the given NIF: the request text and the phone to call
    /// back on.
    /// </summary>
    public class ResearchViewModel : BaseViewModel
    {
        private static readonly IDemandResearchService sDemandResearchService = DependencyService.Get<IDemandResearchService>();

        private readonly string nif;
        private string peticion;
        private string telefono;

        public ResearchViewModel(string nif)
        {
            this.nif = nif;
        }

        public string Peticion
        {
            get { return peticion; }
            set { SetProperty(ref peticion, value); }
        }

        public string Telefono
        {
            get { return telefono; }
            set { SetProperty(ref telefono, value); }
        }

        /// <summary>
        /// True when the service accepted the request.
        /// </summary>
        public async Task<bool> DemandResearch()
        {
            IsBusy = true;
            try
            {
                var result = await sDemandResearchService.DemandResearchAsync(new DemandResearchRequestModel(nif, Telefono ?? "", Peticion ?? ""));
                return result?.Control != null && result.Control.IsOk;
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}

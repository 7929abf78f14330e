/*
 * Top-level view model of the browser screen. It creates one company browse child and one
 * administrator browse child, passing itself to each as Parent, and loads the list of provinces.
 * The load starts from the constructor without being awaited, so Provinces is filled in later and
 * raises a change notification when it arrives.
 */
using Ixtania.XForms.Data.Exceptions;
using Ixtania.XForms.Data.Interfaces.Browser.AdministratorBrowse.Model;
using Ixtania.XForms.Data.Interfaces.Common.Model;
using Ixtania.XForms.Data.Interfaces.Countries;
using Ixtania.XForms.Data.Interfaces.Countries.Model;
using Ixtania.XForms.Data.Interfaces.Browser.CompanyBrowse.Model;
using Ixtania.XForms.Data.Interfaces.Provinces;
using Ixtania.XForms.Data.Interfaces.Provinces.Model;
using Ixtania.XForms.ViewModels.Base;
using Ixtania.XForms.ViewModels.Company;
using Ixtania.XForms.ViewModels.Admin;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Ixtania.XForms.ViewModels.Browser
{
    public class BrowserViewModel : BaseViewModel
    {
        private static readonly IProvincesService sProvincesService = DependencyService.Get<IProvincesService>();
        private static readonly ICountriesService sCountriesService = DependencyService.Get<ICountriesService>();

        private IList<Province> provinces;
        public IList<Province> Provinces
        {
            get { return provinces; }
            set { SetProperty(ref provinces, value); }
        }

        public CompanyBrowseViewModel CompanyBrowseViewModel
        {
            get;
            private set;
        }

        public AdministratorBrowseViewModel AdministratorBrowseViewModel
        {
            get;
            private set;
        }

        public BrowserViewModel() : base()
        {
            // Load is async void, so the constructor goes on to create the children while the
            // province request may still be running, and any exception escaping Load cannot be
            // caught by the caller.
            this.Load();

            this.CompanyBrowseViewModel = new CompanyBrowseViewModel(this);
            this.AdministratorBrowseViewModel = new AdministratorBrowseViewModel(this);
        }

        public async void Load()
        {
            await this.LoadProvinceFiltersAsync();
        }


        public async Task LoadProvinceFiltersAsync()
        {
            // IsBusy stays true only for the duration of the province request, and finally clears
            // it on success and failure alike.
            this.IsBusy = true;
            try
            {
                Provinces = await sProvincesService.GetAllAsync();
            }
            catch (Exception)
            {
                // Any failure leaves an empty list instead of null, so bindings always receive a
                // list.
                Provinces = new List<Province>();
            }
            finally
            {
                this.IsBusy = false;
            }
        }
    }
}

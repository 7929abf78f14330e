/*
 * Wraps one administrator list item as a search result row. It keeps the item's name, the item
 * itself for later navigation, and a FormattedString of the name that FormattedMatchTextGenerator
 * builds from the name and the search term the results were fetched with.
 */
using Ixtania.XForms.ViewModels.Base;
using Xamarin.Forms;

using Ixtania.XForms.Data.Interfaces.Browser.AdministratorBrowse.Model;
using Ixtania.XForms.ViewModels.Admin;

namespace Ixtania.XForms.ViewModels.Browser
{
    public class AdministratorBrowseResultViewModel : IAdminResultViewModel
    {
        public string Name
        {
            get;
            private set;
        }

        public FormattedString FormattedName
        {
            get;
            private set;
        }

        public AdministratorListItem Source
        {
            get;
            private set;
        }
               
        public AdministratorBrowseResultViewModel(AdministratorListItem source, string searchTerm)
        {
            Name = source.Nombre;
            FormattedName = FormattedMatchTextGenerator.GenerateFormattingForAdministrator(source.Nombre, searchTerm);

            Source = source;
        }
    }
}

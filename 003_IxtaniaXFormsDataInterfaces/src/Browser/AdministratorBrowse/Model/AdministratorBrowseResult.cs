/*
 * Response model for an administrator search: base control and redirect data plus a paginated list
 * whose entries carry only a name.
 */
using System.Collections.Generic;
using Ixtania.XForms.Data.Interfaces.Common.Model;

namespace Ixtania.XForms.Data.Interfaces.Browser.AdministratorBrowse.Model
{
    public class AdministratorListItem
    {
        public string Nombre { get; set; }
    }
    /// <summary>
    /// Adds the administrator entries to the pagination block inherited from ListData.
    /// </summary>
    public class AdministratorListData : ListData
    {
        public IEnumerable<AdministratorListItem> Admins { get; set; }
    }
}

namespace Ixtania.XForms.Data.Interfaces.Browser.AdministratorBrowse.Model
{
    using Ixtania.XForms.Data.Interfaces.Common.Model;

    public class AdministratorBrowseResult : BaseServiceModel
    {
        public AdministratorListData Dato_Listado { get; set; }
    }
}

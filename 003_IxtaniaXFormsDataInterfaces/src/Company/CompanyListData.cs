/*
 * Defines a company search row and the paginated list of such rows.
 */
using System.Collections.Generic;
using Ixtania.XForms.Data.Interfaces.Common.Model;

namespace Ixtania.XForms.Data.Interfaces.Company
{
    public class CompanyListItem
    {
        public string NIF { get; set; }
        public string Nombre { get; set; }
        /// <summary>
        /// Province is kept both as a numeric code and as its display text.
        /// </summary>
        public int Cod_Prov { get; set; }
        public string Provincia { get; set; }
        public string Cod_Tipo_Deno { get; set; }
        public string Deno_B { get; set; }
        public int Ventas { get; set; }
        public string Cod_Vida_Deno { get; set; }
        public string Autonomo { get; set; }
        public string Tipo_Deno { get; set; }
    }
}
namespace Ixtania.XForms.Data.Interfaces.Company.Model
{
    using Ixtania.XForms.Data.Interfaces.Common.Model;

    /// <summary>
    /// Declared in Company.Model, it finds CompanyListItem through the enclosing Company namespace,
    /// so moving either type needs a using added.
    /// </summary>
    public class CompanyListData : ListData
    {
        public IEnumerable<CompanyListItem> Empresas { get; set; }
    }
}

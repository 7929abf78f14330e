/*
 * Wallet request and response: the request names a company NIF and a level, and the result lists
 * services with availability and selection flags as strings.
 */
using System.Collections.Generic;
using Ixtania.XForms.Data.Interfaces.Common.Model;

namespace Ixtania.XForms.Data.Interfaces.Wallet
{
    public class WalletRequestModel
    {
        public const string DEFAULT_LEVEL = "none";

        /// <summary>
        /// Parameterless construction starts Level at "none"; the two-argument constructor stores
        /// the given level as is, null included.
        /// </summary>
        public WalletRequestModel()
        {
            Level = DEFAULT_LEVEL;
        }

        public WalletRequestModel(string nif, string level)
        {
            Company_CIF = nif;
            Level = level;
        }
        public string Company_CIF { get; set; }
        public string Level { get; set; }
    }
    public class WalletResult : BaseServiceModel
    {
        public List<WalletServicesModel> Vigilancia { get; set; }
    }
    public class WalletServicesModel
    {
        public string Descripcion { get; set; }
        public string Servicio { get; set; }
        public string Disponible { get; set; }
        public string Seleccionado { get; set; }
    }
}

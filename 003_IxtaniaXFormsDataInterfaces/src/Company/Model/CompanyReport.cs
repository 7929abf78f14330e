/*
 * Company report response and request. Each report property builds a new info object from
 * Facturacion on every read, scanning for the first entry with its exact lowercase product name
 * and Disponible "1", and exposing whether one exists and its price. The request model turns the
 * four report choices into "1"/"0" strings beside the company NIF.
 */
using System.Collections.Generic;
using System.Linq;
using Ixtania.XForms.Data.Interfaces.Common.Model;
using Ixtania.XForms.Data.Interfaces.GenericValueStructure;

namespace Ixtania.XForms.Data.Interfaces.Company.Model
{
	public class CompanyReportResult : BaseServiceModel
	{
		public CompanyTagData Etiqueta { get; set; }
		public List<BuyData> Facturacion { get; set; }
        /// <summary>
        /// Rebuilt on every read, as are the three below, so each read rescans Facturacion.
        /// </summary>
        public EbeInfo EBE_Info
        {
            get { return new EbeInfo(Facturacion); }
        }
        public RaiInfo RAI_Info
        {
            get { return new RaiInfo(Facturacion); }
        }
        public IciredInfo ICIRED_Info
        {
            get { return new IciredInfo(Facturacion); }
        }
        public RijInfo RIJ_Info
        {
            get { return new RijInfo(Facturacion); }
        }
    }


    public class RaiInfo
    {
        public const string RAI_FIX_NAME = "rai";
        /// <summary>
        /// Matches the product name exactly, case included, unlike CompanyReportInfo which lowers
        /// it first; buydata must not be null, since Where throws on a null source.
        /// </summary>
        public RaiInfo(List<BuyData> buydata)
        {
            // Example: entries rai/"0" then rai/"1" select the second; "RAI"/"1" matches nothing
            // and HasRAI is false.
            RAI_Block = buydata.Where(x => x.Producto == RAI_FIX_NAME
                && x.Disponible == "1").FirstOrDefault();
        }
        public BuyData RAI_Block { get; set; }

        public bool HasRAI { get { return RAI_Block != null; } }
        /// <summary>
        /// Converted with the current culture; a missing block or a conversion error gives 0, and a
        /// null Precio converts to 0 as well.
        /// </summary>
        public double RAI_Price
        {
            get
            {
                try
                {
                    if (HasRAI)
                        return System.Convert.ToDouble(RAI_Block.Precio);
                }
                catch { }
                return 0;
            }
        }
	}

    /// <summary>
    /// Same lookup and pricing rules as RaiInfo, keyed on the ebe product name.
    /// </summary>
    public class EbeInfo
    {
        public const string EBE_FIX_NAME = "ebe";
        public EbeInfo(List<BuyData> buydata)
        {
            EBE_Block = buydata.Where(x => x.Producto == EBE_FIX_NAME
                && x.Disponible == "1").FirstOrDefault();
        }
        public BuyData EBE_Block { get; set; }

        public bool HasEBE { get { return EBE_Block != null; } }
        public double EBE_Price
        {
            get
            {
                try
                {
                    if (HasEBE)
                        return System.Convert.ToDouble(EBE_Block.Precio);
                }
                catch { }
                return 0;
            }
        }
    }

    /// <summary>
    /// Same rules as RaiInfo, keyed on the icired product name.
    /// </summary>
    public class IciredInfo
    {
        public const string ICIRED_FIX_NAME = "icired";
        public IciredInfo(List<BuyData> buydata)
        {
            ICIRED_Block = buydata.Where(x => x.Producto == ICIRED_FIX_NAME
                && x.Disponible == "1").FirstOrDefault();
        }
        public BuyData ICIRED_Block { get; set; }

        public bool HasICIRED { get { return ICIRED_Block != null; } }
        public double ICIRED_Price
        {
            get
            {
                try
                {
                    if (HasICIRED)
                        return System.Convert.ToDouble(ICIRED_Block.Precio);
                }
                catch { }
                return 0;
            }
        }
    }

    /// <summary>
    /// Same rules as RaiInfo, keyed on the rij product name.
    /// </summary>
    public class RijInfo
    {
        public const string RIJ_FIX_NAME = "rij";
        public RijInfo(List<BuyData> buydata)
        {
            RIJ_Block = buydata.Where(x => x.Producto == RIJ_FIX_NAME
                && x.Disponible == "1").FirstOrDefault();
        }
        public BuyData RIJ_Block { get; set; }

        public bool HasRIJ { get { return RIJ_Block != null; } }
        public double RIJ_Price
        {
            get
            {
                try
                {
                    if (HasRIJ)
                        return System.Convert.ToDouble(RIJ_Block.Precio);
                }
                catch { }
                return 0;
            }
        }
    }

    public class CompanyReportRequestModel
    {
        /// <summary>
        /// The nif goes into CIF and each flag becomes "1" when true and "0" when false; for
        /// example rai true, ebe false, icired false, rij true gives "1", "0", "0", "1".
        /// </summary>
        public CompanyReportRequestModel(string nif, bool rai, bool ebe, bool icired, bool rij)
        {
            CIF = nif;
            this.rai = rai ? "1" : "0";
            this.ebe = ebe ? "1" : "0";
            this.icired = icired ? "1" : "0";
            this.rij = rij ? "1" : "0";
        }
        public string CIF { get;set; }
        public string rai { get;set; }
        public string ebe { get;set; }
        public string icired { get; set; }
        public string rij { get; set; }
    }
}

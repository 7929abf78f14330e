/*
 * Finds the first available report entry in a purchase list and exposes its price. Also defines
 * the tag and result models returned for an administrator report.
 */
using Ixtania.XForms.Data.Interfaces.Common.Model;
using Ixtania.XForms.Data.Interfaces.Company.Model;
using Ixtania.XForms.Data.Interfaces.GenericValueStructure;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ixtania.XForms.Data.Interfaces.Admin.Model
{
    public class AdminReportInfo
    {
        public AdminReportInfo(List<BuyData> buydata)
        {            
            if (buydata != null)
            {
                // A match needs Producto to equal REPORT_FIX_NAME after ToLower, so "Informe" also
                // matches, and Disponible to be exactly "1". When buydata is null or nothing
                // matches, ReportBlock stays null and HasReport is false.
                ReportBlock = buydata.Where(x => x.Producto.ToLower() == REPORT_FIX_NAME && x.Disponible == "1").FirstOrDefault();
            }
        }

        public BuyData ReportBlock { get; set; }

        public bool HasReport
        {
            get
            {
                return ReportBlock != null;
            }
        }

        public double Report_Price
        {
            get
            {
                try
                {
                    if (HasReport)
                    {                        
                        return Convert.ToDouble(ReportBlock.Precio);
                    }
                }
                catch { }
                // Returns 0 when there is no report and also when converting Precio throws,
                // because the exception is swallowed.
                return 0;
            }
        }

        public const string REPORT_FIX_NAME = "informe";
    }

    public class AdminTagData
    {
        public IList<ValueGroup> Agrupacion { get; set; }
    }

    public class AdminReportResult : BaseServiceModel
    {
        public AdminTagData Etiqueta { get; set; }
    }
}

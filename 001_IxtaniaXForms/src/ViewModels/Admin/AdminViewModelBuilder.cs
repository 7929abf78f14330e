/*
 * Turns service results into administrator view models by mapping each value group through
 * InfoBlocksBuilder, one group per block or info element.
 */
using System.Linq;
using Ixtania.XForms.ViewModels.InfoBlocks;
using Ixtania.XForms.Data.Interfaces.Browser.AdministratorBrowse.Model;
using Ixtania.XForms.Data.Interfaces.Admin.Model;

namespace Ixtania.XForms.ViewModels.Admin
{
    public class AdminViewModelBuilder
    {
        public static AdminViewModel BuildModel (AdministratorListItem source, AdminCardResult admin)
        {
            var result = new AdminViewModel(source);

            // The card result is read without a null check, so a null card throws here.
            result.Report_Info = admin.Report_Info;

            // Null groups are skipped.
            foreach (var group in admin.Etiqueta.Agrupacion.Where(x => x != null))
            {
                InfoGroup infoGroup = InfoBlocksBuilder.Build(group);
                result.Blocks.Add(infoGroup);
            }

            return result;
        }

        public static AdminReportViewModel BuildReportModel (AdminReportResult admin)
		{
			var result = new AdminReportViewModel();
			// A missing result, Control or Etiqueta yields an empty report model instead of null.
			if (admin != null && admin.Control != null && admin.Etiqueta != null)
			{
				foreach (var group in admin.Etiqueta.Agrupacion)
				{
					InfoGroup infoGroup = InfoBlocksBuilder.Build(group);

					result.InfoElements.Add(infoGroup);
				}
			}
			return result;
		}
	}
}

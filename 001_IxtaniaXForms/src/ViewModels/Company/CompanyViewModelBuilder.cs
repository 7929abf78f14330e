/*
 * Turns company service results into view models. For a card, each value group becomes an info
 * element through InfoBlocksBuilder, and then all values are flattened to fill a Contact. For a
 * report, the four section info objects are copied and the groups are mapped the same way; report
 * results may be null, card results may not.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixtania.XForms.Data.Interfaces.Company;
using Ixtania.XForms.Data.Interfaces.Company.Model;
using Ixtania.XForms.Data.Interfaces.GenericValueStructure;
using Ixtania.XForms.ViewModels.InfoBlocks;

namespace Ixtania.XForms.ViewModels.Company
{
    public class CompanyViewModelBuilder
    {
        public static CompanyViewModel BuildModel(CompanyListItem companyItem, CompanyCardResult company)
        {
            var result = new CompanyViewModel(companyItem);
            // Report_Info is copied before any check, so HasReport can be true even when no groups
            // were built.
            result.Report_Info = company.Report_Info;
            // This runs before the null check below, so a null company throws here. A missing or
            // empty Facturacion list leaves the title empty.
            result.Title_Name = company.Facturacion?.FirstOrDefault()?.Nombre;

            // Control and Etiqueta must both be present; otherwise InfoElements stays empty and
            // Contact is not set.
            if (company != null && company.Control != null && company.Etiqueta != null)
            {

                foreach (var group in company.Etiqueta.Agrupacion)
                {
					InfoGroup infoGroup = InfoBlocksBuilder.Build (group);

					result.InfoElements.Add(infoGroup);
                }

                // Runs after the groups are mapped and reads the same Agrupacion list.
                RecognizeStaticInfo(result, company.Etiqueta.Agrupacion);
            }

            return result;
        }

        public static CompanyReportViewModel BuildReportModel(CompanyReportResult company)
        {
            var result = new CompanyReportViewModel();

			// A null result gives an empty model.
			result.RAI_Info = company?.RAI_Info;
			result.EBE_Info = company?.EBE_Info;
			result.ICIRED_Info = company?.ICIRED_Info;
			result.RIJ_Info = company?.RIJ_Info;

			if (company != null && company.Control != null && company.Etiqueta != null)
			{

				foreach (var group in company.Etiqueta.Agrupacion)
				{
					InfoGroup infoGroup = InfoBlocksBuilder.Build(group);

					result.InfoElements.Add(infoGroup);
				}
			}

            return result;
        }

        private static void RecognizeStaticInfo(CompanyViewModel result, IList<ValueGroup> groups)
        {
            // Values from all groups are merged in group order, so the first match across groups
            // wins.
            var allValuesWithoutGrouping = groups.SelectMany(x => x.Valores.ParsedData);

            // Name comes from the list item rather than from the card data, and each list holds at
            // most one entry.
            result.Contact = new Data.Interfaces.Platform.Contact
            {
                Name = result.Name,
                Phones = SearchValues(allValuesWithoutGrouping, InfoBlocksBuilder.IsPhoneBlock),
                Addresses = SearchValues(allValuesWithoutGrouping, InfoBlocksBuilder.IsAddressBlock),
                Faxes = SearchValues(allValuesWithoutGrouping, InfoBlocksBuilder.IsFaxBlock),
                Emails = SearchValues(allValuesWithoutGrouping, InfoBlocksBuilder.IsEmailBlock),
                WebSites = SearchValues(allValuesWithoutGrouping, InfoBlocksBuilder.IsUrlBlock)
            };
        }

        static IList<string> SearchValues(IEnumerable<Value> allValuesWithoutGrouping, Func<Value, bool> comparer)
        {
            var ret = new List<string>();

            // Only the first value the predicate accepts is taken: two phone values give a
            // one-element list holding the first.
            var matchingValue = allValuesWithoutGrouping.FirstOrDefault(x => comparer(x));
            if (matchingValue != null)
                ret.Add(matchingValue.Valor);

            return ret;
        }
    }
}

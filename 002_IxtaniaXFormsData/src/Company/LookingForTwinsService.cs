/*
 * Answers a search with a company list built in memory rather than fetched through GetAsync. The
 * same five entries come back on every call, in the order written, wrapped in a
 * CompanyBrowseResult, which is the type the company search also returns, so the list sits under
 * Dato_Listado.Empresas.
 */
using Ixtania.XForms.Data.Interfaces.Browser.Company;
using Ixtania.XForms.Data.Interfaces.Browser.CompanyBrowse.Model;
using Ixtania.XForms.Data.Interfaces.Company;
using Ixtania.XForms.Data.Interfaces.Company.Model;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

[assembly: Xamarin.Forms.Dependency(typeof(Ixtania.XForms.Data.Company.LookingForTwinsService))]
namespace Ixtania.XForms.Data.Company
{
    public class LookingForTwinsService : BaseService, ILookingForTwinsService
    {
        private const string SEARCH_TWINS_URI = "marketing/gemelas";
        public async Task<CompanyBrowseResult> SearchAsync(string searchTerm)
        {
            // Starts as an empty result and is replaced inside the task; the lambda assigns this
            // captured local, so the object returned is the one the task built.
            var resultadoGemelas = new CompanyBrowseResult();

            // The list is built on a thread-pool thread; awaiting the task makes sure the
            // assignment has finished before the value is read.
            await Task.Run(() =>
            {
                resultadoGemelas = new CompanyBrowseResult
                {
                    Dato_Listado = new CompanyListData
                    {
                        Empresas = new List<CompanyListItem>()
                        {
                            new CompanyListItem()
                            {
                                // Each entry pairs a numeric Cod_Prov with its Provincia name, for
                                // example 33 with Asturias and 48 with Bizkaia, and carries a
                                // Ventas value from 0 to 2, the same Cod_Vida_Deno text and a NIF
                                // string. Tipo_Deno is either Marca or Denominación principal;
                                // Nombre and Deno_B are equal in every entry except this first
                                // one, where Deno_B holds the longer form of the name.
                                Cod_Prov = 33,
                                Provincia = "Asturias",
                                Ventas = 2,
                                Cod_Vida_Deno= "00",
                                NIF="MFgwMDAwMDAwMQ==",
                                Tipo_Deno= "Marca",
                                Nombre= "NORVANTA",
                                Deno_B = "NORVANTA SOCIEDAD LIMITADA."
                            },
                            new CompanyListItem()
                            {
                                Cod_Prov = 48,
                                Provincia = "Bizkaia",
                                Ventas = 1,
                                Cod_Vida_Deno= "00",
                                NIF="MFgwMDAwMDAwMg==",
                                Tipo_Deno= "Denominación principal",
                                Nombre= "NORVANTA NORTE SOCIEDAD ANONIMA. (EXTINGUIDA)",
                                Deno_B="NORVANTA NORTE SOCIEDAD ANONIMA. (EXTINGUIDA)"
                            },
                            new CompanyListItem()
                            {
                                Cod_Prov = 33,
                                Provincia = "Asturias",
                                Ventas = 0,
                                Cod_Vida_Deno= "00",
                                NIF="MFgwMDAwMDAwMw==",
                                Tipo_Deno= "Denominación principal",
                                Nombre= "NORVANTA VENTURES SL.",
                                Deno_B="NORVANTA VENTURES SL."
                            },
                            new CompanyListItem()
                            {
                                Cod_Prov = 33,
                                Provincia = "Asturias",
                                Ventas = 1,
                                Cod_Vida_Deno= "00",
                                NIF="MFgwMDAwMDAwNA==",
                                Tipo_Deno= "Denominación principal",
                                Nombre= "NORVANTA TELMARO SISTEMAS SOCIEDAD LIMITADA UNIPERSONAL",
                                Deno_B="NORVANTA TELMARO SISTEMAS SOCIEDAD LIMITADA UNIPERSONAL"
                            },
                            new CompanyListItem()
                            {
                                Cod_Prov = 33,
                                Provincia = "Asturias",
                                Ventas = 0,
                                Cod_Vida_Deno= "00",
                                NIF="MFgwMDAwMDAwNQ==",
                                Tipo_Deno= "Denominación principal",
                                Nombre= "ESTUDIALIA S. L. NORVANTA S. L. UTE LEY 18 /. 1982",
                                Deno_B="ESTUDIALIA S. L. NORVANTA S. L. UTE LEY 18 /. 1982"
                            }
                        }
                    }
                };
            });
            // Returns the object assigned inside the task, not the initial empty one, since the
            // await above completes only after the lambda has run.
            return resultadoGemelas;
        }
    }
}

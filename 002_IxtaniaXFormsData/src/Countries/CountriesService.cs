/*
 * Supplies the country list from a cache in preferences. GetAllAsync returns the stored
 * CountriesStorage when there is one; otherwise it fetches the list through the inherited GetAsync
 * and stores it. An empty download is not cached, so the next call asks the server again, and a
 * webservice exception yields an empty list.
 */
using System;
using Xamarin.Forms;
using System.Net.Http;
using System.Threading.Tasks;
using System.Collections.Generic;
using Ixtania.XForms.Data.Factory;
using Ixtania.XForms.Data.Platform;
using Ixtania.XForms.Data.Exceptions;
using Ixtania.XForms.Data.Interfaces.Countries;
using Ixtania.XForms.Data.Interfaces.Platform;
using Ixtania.XForms.Data.Interfaces.Countries.Model;

[assembly: Xamarin.Forms.Dependency(typeof(Ixtania.XForms.Data.Countries.CountriesService))]
namespace Ixtania.XForms.Data.Countries
{
		/// <summary>
		/// Countries service.
		/// </summary>
		public class CountriesService : BaseService, ICountriesService
		{
				/// <summary>
				/// Shape serialized as JSON under COUNTRIES_KEY; StorageDate records when the list
				/// was fetched.
				/// </summary>
				private class CountriesStorage
				{
						public DateTime StorageDate { get; set; }

						public IList<Country> Countries { get; set; }
				}

				public async Task<IList<Country>> GetAllAsync ()
				{
						// StorageDate is not read in this class, so a cached list is returned
						// whatever its age.
						var result = preferencesService.GetKey<CountriesStorage> (PreferencesKeys.COUNTRIES_KEY);

						if (result == null) {
								try {
										result = await RetrieveInfoFromWebservice ();

										
										// Only a non-empty list is stored, so an empty reply is
										// never cached in place of later data.
										if (result != null && result.Countries.Count > 0) {
												StoreInPreferences (result);
										}
								} catch (BaseWebServiceException) {

										return new List<Country> ();
								}
						}
					
						return result.Countries;

				}

				void StoreInPreferences (CountriesStorage countriesInfo)
				{
						preferencesService.SetKey (PreferencesKeys.COUNTRIES_KEY, countriesInfo);
				}

				async Task<CountriesStorage> RetrieveInfoFromWebservice ()
				{
						CountryResult result = await GetAsync<CountryResult> ("decoder/listadopaises");

						// Stamps the fetch with local time from DateTime.Now.
						return new CountriesStorage () { StorageDate = DateTime.Now, Countries = result.Paises };
				}

				#region Static fields

				private static readonly IPreferencesService preferencesService;

				#endregion

				#region Constructor

				/// <summary>
				/// Static constructor.
				/// </summary>
				static CountriesService ()
				{
						preferencesService = DependencyService.Get<IPreferencesService> ();
				}

				#endregion
		}
}

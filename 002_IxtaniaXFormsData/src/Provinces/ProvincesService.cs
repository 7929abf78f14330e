/*
 * Supplies the province list from a cache in preferences. GetAllAsync returns the stored
 * ProvincesStorage when there is one; otherwise it fetches the list through the inherited GetAsync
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
using Ixtania.XForms.Data.Interfaces.Provinces;
using Ixtania.XForms.Data.Interfaces.Platform;
using Ixtania.XForms.Data.Interfaces.Provinces.Model;


[assembly: Xamarin.Forms.Dependency(typeof(Ixtania.XForms.Data.Provinces.ProvincesService))]
namespace Ixtania.XForms.Data.Provinces
{
		/// <summary>
		/// Provinces service.
		/// </summary>
		public class ProvincesService : BaseService, IProvincesService
		{
				/// <summary>
				/// Shape serialized as JSON under PROVINCES_KEY; StorageDate records when the list
				/// was fetched.
				/// </summary>
				private class ProvincesStorage
				{
						public DateTime StorageDate { get; set; }

						public IList<Province> Provinces { get; set; }
				}

				public async Task<IList<Province>> GetAllAsync ()
				{
						// StorageDate is not read in this class, so a cached list is returned
						// whatever its age.
						var result = preferencesService.GetKey<ProvincesStorage> (PreferencesKeys.PROVINCES_KEY);

						if (result == null) {
								try {
										result = await RetrieveInfoFromWebservice ();

										// Only a non-empty list is stored, so an empty reply is
										// never cached in place of later data.
										if (result != null && result.Provinces.Count > 0) {
												StoreInPreferences (result);
										}
								} catch (BaseWebServiceException) {
										return new List<Province> ();
								}
						}

						return result.Provinces;

				}

				void StoreInPreferences (ProvincesStorage provincesInfo)
				{
						preferencesService.SetKey (PreferencesKeys.PROVINCES_KEY, provincesInfo);
				}

				async Task<ProvincesStorage> RetrieveInfoFromWebservice ()
				{
						ProvinceResult result = await GetAsync<ProvinceResult> ("decoder/provincias");

						// Stamps the fetch with local time from DateTime.Now.
						return new ProvincesStorage () { StorageDate = DateTime.Now, Provinces = result.Provincias };
				}

				#region Static fields

				private static readonly IPreferencesService preferencesService;

				#endregion

				#region Constructor

				/// <summary>
				/// Static constructor.
				/// </summary>
				static ProvincesService ()
				{
						preferencesService = DependencyService.Get<IPreferencesService> ();
				}

				#endregion
		}
}

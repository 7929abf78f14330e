/*
 * Runs the administrator search of the browser screen. SearchAsync records the term in a persisted
 * history, fetches the first page from the browse service and replaces the result list, while
 * LoadMoreAsync fetches further pages and appends them. Both wrap service items in
 * AdministratorBrowseResultViewModel using the term in effect when the first page was fetched, so
 * later pages stay tied to it even if SearchTerm is edited meanwhile. SetSearchResults and
 * AddSearchResults keep LastPaginationData and LastLocalItem current, and CanLoadMore and
 * IsLastLocalResult read them. Selecting a result builds an AdminPage and pushes it onto the app's
 * navigation stack.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Ixtania.XForms.Components;
using Ixtania.XForms.Data.Exceptions;
using Ixtania.XForms.Data.Interfaces.Browser.AdministratorBrowse;
using Ixtania.XForms.Data.Interfaces.Browser.AdministratorBrowse.Model;
using Ixtania.XForms.Data.Interfaces.Common.Model;
using Ixtania.XForms.Data.Interfaces.Platform;
using Ixtania.XForms.Data.Interfaces.Admin;
using Ixtania.XForms.Pages.Admin;
using Ixtania.XForms.Pages.Base;
using Ixtania.XForms.Statics;
using Ixtania.XForms.Utils;
using Ixtania.XForms.ViewModels.Base;
using Ixtania.XForms.ViewModels.Company;
using Ixtania.XForms.ViewModels.Admin;
using Ixtania.XForms.Localization;
using Xamarin.Forms;
using System.Threading;

namespace Ixtania.XForms.ViewModels.Browser
{
    public class AdministratorBrowseViewModel : BaseViewModel, IPaginationSupport<AdministratorBrowseResultViewModel>
    {
        protected static readonly IAdministratorBrowseService AdministratorBrowseService = DependencyService.Get<IAdministratorBrowseService>();
        protected static readonly IAdminService sAdminService = DependencyService.Get<IAdminService>();
        /// <summary>
        /// Static, so it is shared by every instance: while one detail page is being built and
        /// pushed, a selection from any administrator browse view model is ignored, because Wait(0)
        /// returns false instead of waiting.
        /// </summary>
        private static SemaphoreSlim SemaforIn = new SemaphoreSlim(1);
        /// <summary>
        /// Per instance, and guards only SearchAsync, so searches on different instances can run at
        /// the same time.
        /// </summary>
        private readonly SemaphoreSlim searchSemaphore = new SemaphoreSlim(1);

        /// <summary>
        /// The term the current results were fetched with. LoadMoreAsync and the conversion use it
        /// rather than SearchTerm, so appended pages and their formatting match the list already
        /// shown.
        /// </summary>
        private string mEffectiveSearchTerm;
        private string lastSearchTerm;

        private string mSearchTerm;
        public string SearchTerm
        {
            get { return mSearchTerm; }
            set { SetProperty(ref mSearchTerm, value); }
        }

        private SearchHistory searchHistoryManager;
        public ObservableCollection<string> SearchHistory
        {
            get { return searchHistoryManager.History; }
        }
        public BrowserViewModel Parent
        {
            get;
            set;
        }

        public AdministratorBrowseViewModel(BrowserViewModel parent) : base()
        {
            Parent = parent;
            searchHistoryManager = new SearchHistory(PreferencesKeys.ADMINISTRATOR_SEARCH_HISTORY);
        }

        public async Task SearchAsync()
        {
            // A search already running on this instance makes a new call return at once without
            // searching, whichever thread the new call comes from.
            if (searchSemaphore.Wait(0))
            {
                IsBusy = true;

                try
                {
                    // Recorded before the service call, so the term stays in history even when the
                    // search finds nothing or throws.
                    searchHistoryManager.AddToHistory(this.SearchTerm);

                    mEffectiveSearchTerm = SearchTerm;
                    lastSearchTerm = mEffectiveSearchTerm;
                    // Offset 0 asks for the first page; LoadMoreAsync passes a value from the
                    // pagination data in this position instead.
                    AdministratorBrowseResult results = await AdministratorBrowseService.SearchAsync(mEffectiveSearchTerm, 0);
                    SetSearchResults(ConvertWebServiceResultsToViewModel(results), results.Dato_Listado.Paginacion);
                }
                catch (ListEmptyException)
                {
                    // An empty result replaces the previous list with a new empty collection, so
                    // stale rows disappear. Any other exception propagates after finally clears
                    // IsBusy and releases the semaphore.
                    SearchResults = new ObservableCollection<AdministratorBrowseResultViewModel>(new AdministratorBrowseResultViewModel[] { });
                }
                finally
                {
                    IsBusy = false;
                    // Released after an await, on whichever thread the search resumed.
                    searchSemaphore.Release();
                }
            }
        }

        public async Task LoadMoreAsync()
        {
            IsBusy = true;

            try
            {
                // The Posteriores value from the last page's pagination data is passed where
                // SearchAsync passes 0; CanLoadMore reports whether it is above zero.
                AdministratorBrowseResult results = await AdministratorBrowseService.SearchAsync(mEffectiveSearchTerm, LastPaginationData.Posteriores);
                AddSearchResults(ConvertWebServiceResultsToViewModel(results), results.Dato_Listado.Paginacion);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private IEnumerable<AdministratorBrowseResultViewModel> ConvertWebServiceResultsToViewModel(AdministratorBrowseResult results)
        {
            // Select is lazy, so the wrappers, and their reading of mEffectiveSearchTerm, are
            // created when SetSearchResults or AddSearchResults enumerates the sequence inside the
            // same call.
            return results.Dato_Listado.Admins.Select(x =>
            {
                return new AdministratorBrowseResultViewModel(x, mEffectiveSearchTerm);
            });
        }

        /// <summary>
        /// Passing false keeps the typed text and only empties the list. The null-conditional
        /// covers the case where no search has run yet.
        /// </summary>
        public void ClearSearchResults(bool clearSearchTerm = true)
        {
            if (clearSearchTerm)
            {
                this.SearchTerm = "";
            }
            SearchResults?.Clear();
        }

        public async Task ShowAdminDetailAsync(AdministratorBrowseResultViewModel selectedItem)
        {
            // A selection made while a search, a load or another selection holds IsBusy is dropped
            // rather than queued.
            if (!IsBusy)
            {
                IsBusy = true;

                try
                {
                    if (SemaforIn.Wait(0))
                    {
                        try
                        {
                            RedirectData redir = new RedirectData(selectedItem.Name, "TO_FICHA_ADM", selectedItem.Source.Nombre);
                            AdminPage page = await AdminPageBuilder.Build(sAdminService, redir);
                            await App.Current.Navigation.PushAsync(page);
                        }
                        finally
                        {
                            SemaforIn.Release();
                        }
                    }
                }
                catch (ListEmptyException exception)
                {
                    // Only ListEmptyException is turned into a long toast carrying its message;
                    // any other exception propagates after IsBusy is cleared.
                    Xamarin.Forms.DependencyService.Get<IToast>().ToastForTextLongDuration(exception.Message);
                }
                finally
                {
                    IsBusy = false;
                }
            }
        }

        public void DeleteSearchHistoryEntry(string entry)
        {
            searchHistoryManager.DeleteSearch(entry);
        }

        public bool CanLoadMore
        {
            get
            {
                // For example, Posteriores 20 gives true and 0 gives false.
                return (this.LastPaginationData.Posteriores > 0);
            }
        }

        public PaginationData LastPaginationData
        {
            get;
            private set;
        }

        public AdministratorBrowseResultViewModel LastLocalItem
        {
            get;
            private set;
        }

        public ObservableCollection<AdministratorBrowseResultViewModel> SearchResults
        {
            get { return mSearchResults; }
            set { SetProperty(ref mSearchResults, value); }
        }
        private ObservableCollection<AdministratorBrowseResultViewModel> mSearchResults;

        public bool IsLastLocalResult(AdministratorBrowseResultViewModel item)
        {
            // Compares references, so only the exact instance stored by the last Set or Add call
            // matches, not an equal item.
            return item == LastLocalItem;
        }

        /// <summary>
        /// A null result sequence becomes an empty list. A null paginationData keeps the previous
        /// LastPaginationData.
        /// </summary>
        public void SetSearchResults(IEnumerable<AdministratorBrowseResultViewModel> results, PaginationData paginationData)
        {
            if (results == null)
            {
                results = new AdministratorBrowseResultViewModel[] { };
            }
            if (paginationData != null)
            {
                this.LastPaginationData = paginationData;
            }

            SearchResults = results.ToObservableCollection();
            // LastOrDefault gives null for an empty list, so afterwards no item counts as the last
            // local result.
            LastLocalItem = SearchResults.LastOrDefault();
        }

        public void AddSearchResults(IEnumerable<AdministratorBrowseResultViewModel> results, PaginationData paginationData)
        {
            if (results == null)
            {
                results = new AdministratorBrowseResultViewModel[] { };
            }
            if (paginationData != null)
            {
                this.LastPaginationData = paginationData;
            }
            // Appends to the existing collection, which must already be set. Last() then needs at
            // least one item, or it throws InvalidOperationException.
            SearchResults.AddRange(results);
            LastLocalItem = SearchResults.Last();
        }
    }
}

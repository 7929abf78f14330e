/*
 * Runs company searches page by page and feeds the results list, and turns a matched term into
 * highlighted text. SearchAsync loads the first page, records the term in lastSearchTerm and
 * stores the returned PaginationData. LoadMoreAsync then asks for the next page with that same
 * term and appends to the same collection. A per-instance semaphore stops overlapping first-page
 * searches. A static semaphore lets only one company-detail navigation run at a time across every
 * instance. Province and company-type filters are cleared when a new search uses a different term
 * from the last one. FormattedMatchTextGenerator builds the coloured spans the result rows use to
 * highlight the match.
 */
using Ixtania.XForms.Components;
using Ixtania.XForms.Controls.InfoBlocks;
using Ixtania.XForms.Data.Exceptions;
using Ixtania.XForms.Data.Interfaces.Browser.CompanyBrowse;
using Ixtania.XForms.Data.Interfaces.Browser.CompanyBrowse.Model;
using Ixtania.XForms.Data.Interfaces.Common.Model;
using Ixtania.XForms.Data.Interfaces.Company;
using Ixtania.XForms.Data.Interfaces.Provinces;
using Ixtania.XForms.Data.Interfaces.Provinces.Model;
using Ixtania.XForms.Localization;
using Ixtania.XForms.Pages.Base;
using Ixtania.XForms.ViewModels.Base;
using Ixtania.XForms.ViewModels.Company;
using Ixtania.XForms.ViewModels.InfoBlocks;
using Ixtania.XForms.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Ixtania.XForms.ViewModels.Browser
{
    public class CompanyBrowseViewModel: BaseViewModel, IPaginationSupport<CompanyBrowserResultViewModel>
    {


        public CompanyBrowseViewModel(BrowserViewModel parent):base(null)
        {
            Parent = parent;
            searchHistoryManager = new SearchHistory(Data.Interfaces.Platform.PreferencesKeys.COMPANY_SEARCH_HISTORY);
        }

        /// <summary>
        /// Static, so it is shared by every instance; Wait(0) is used on it, so a second detail
        /// request is dropped instead of waiting in line.
        /// </summary>
        private static SemaphoreSlim SemaforIn = new SemaphoreSlim(1);
        /// <summary>
        /// Per instance, count 1; SearchAsync takes it with Wait(0), so a search started while one
        /// is running returns immediately.
        /// </summary>
        private readonly SemaphoreSlim searchSemaphore = new SemaphoreSlim(1);
        /// <summary>
        /// Both services are resolved once through DependencyService when the type is first used,
        /// and all instances share them.
        /// </summary>
        private static readonly ICompanyBrowseService sCompanyBrowseService = DependencyService.Get<ICompanyBrowseService>();
        private static readonly ICompanyDetailService sCompanyDetailService = DependencyService.Get<ICompanyDetailService>();

        public BrowserViewModel Parent { get; set; }

        /// <summary>
        /// Term of the last started search. LoadMoreAsync, NeedToResetFilters and row highlighting
        /// use it in place of the live SearchTerm.
        /// </summary>
        string lastSearchTerm;
        private string mSearchTerm;
        public string SearchTerm
        {
            get { return mSearchTerm; }
            set { this.SetProperty(ref this.mSearchTerm, value); }
        }

        private SearchHistory searchHistoryManager;
        /// <summary>
        /// Exposes the manager's own collection, so additions and deletions made through the
        /// manager appear in any binding.
        /// </summary>
        public ObservableCollection<string> SearchHistory { get { return searchHistoryManager.History; } }

        /// <summary>
        /// Runs the first page of a search. If a search is already running on this instance, the
        /// call returns without doing anything.
        /// </summary>
        public async Task SearchAsync()
        {

            if (searchSemaphore.Wait(0))
            {
                IsBusy = true;
                try
                {
                    // Empties the existing collection in place but keeps the typed term.
                    ClearSearchResults(clearSearchTerm: false);
                    // Added before the request, so the term is kept in history even if the search
                    // then fails.
                    searchHistoryManager.AddToHistory(SearchTerm);
                    // Must run before lastSearchTerm is overwritten below, because it compares the
                    // new term with the previous one.
                    if (NeedToResetFilters(SearchTerm))
                    {
                        ClearFilters();
                    }
                    lastSearchTerm = SearchTerm;
                    // Offset 0 asks for the first page; a null province passes a null code, and
                    // the enum cast sends BOTH as 0, COMPANIES as 1 and SELFEMPLOYED as 2.
                    CompanyBrowseResult webSearchResults = await sCompanyBrowseService.SearchAsync(SearchTerm, SelectedProvince?.Codigo,(int) GetSelectedCompanyType(), 0);
                    // Replaces the rows and stores the pagination data that LoadMoreAsync and
                    // CanLoadMore read.
                    SetSearchResults(ConvertWebServiceResultsToViewModel(webSearchResults),webSearchResults.Dato_Listado.Paginacion);
                    // Reached only when the search succeeds; an empty result or an error leaves
                    // the flag unchanged.
                    AreFiltersVisible = true;
                }
                catch(ListEmptyException)
                {
                    // An empty result gives a new empty collection instead of an error. Any other
                    // exception propagates once the finally block has run.
                    SearchResults = new ObservableCollection<CompanyBrowserResultViewModel>(new CompanyBrowserResultViewModel[0]);
                }
                finally
                {
                    IsBusy = false;
                    // Released in finally, so a failed request does not leave every later search
                    // blocked.
                    searchSemaphore.Release();
                }
            }
        }

        /// <summary>
        /// Each row gets the searched term so it can highlight the match. Rows built during
        /// LoadMoreAsync use lastSearchTerm too, even if the user has edited SearchTerm since.
        /// </summary>
        private IEnumerable<CompanyBrowserResultViewModel> ConvertWebServiceResultsToViewModel(CompanyBrowseResult results)
        {
            return results.Dato_Listado.Empresas.Select(x => new CompanyBrowserResultViewModel(x, lastSearchTerm));
        }

        /// <summary>
        /// Does nothing while IsBusy is set. It builds the detail page for the row's CIF and name
        /// and pushes it only when the builder returns a page. Any exception other than
        /// HttpRequestException is dropped, and the method completes normally.
        /// </summary>
        public async Task ShowCompanyDetailAsync(CompanyBrowserResultViewModel selectedItem)
        {
            if (!IsBusy)
            {
                IsBusy = true;
                try
                {
                    if (SemaforIn.Wait(0))
                    {
                        try
                        {
                            var data = new RedirectData("TO_FICHA_EMP", selectedItem.CIF, selectedItem.Name);
                            var page = await CompanyDetailPageBuilder.Build(sCompanyDetailService, data);
                            if (page != null) {
                                await App.Current.Navigation.PushAsync(page);
                            }
                        }
                        finally
                        {
                            // Released only by the call that took it.
                            SemaforIn.Release();
                        }
                    }


                }
                catch(System.Net.Http.HttpRequestException exception)
                {
                    // The card could not be asked for; the service's own errors come as toasts.
                    App.Current.DisplayPopUp(exception.Message);
                }
                catch(Exception)
                {
                }
                finally
                {
                    IsBusy = false;
                }
            }

        }

        /// <summary>
        /// Needs an earlier search that set LastPaginationData, or reading Posteriores throws. It
        /// takes no semaphore and reuses lastSearchTerm with the filters as they are now.
        /// Posteriores is the offset it sends, and the new rows are appended rather than replacing
        /// the list.
        /// </summary>
        public async Task LoadMoreAsync()
        {
            IsBusy = true;
            try {
                var result = await sCompanyBrowseService.SearchAsync(lastSearchTerm, SelectedProvince?.Codigo, (int)GetSelectedCompanyType(), LastPaginationData.Posteriores);
                AddSearchResults(ConvertWebServiceResultsToViewModel(result), result.Dato_Listado.Paginacion);
            } finally {
                IsBusy = false;
            }
        }

        /// <summary>
        /// SearchResults is null until the first results arrive, hence the null-conditional Clear.
        /// </summary>
        public void ClearSearchResults(bool clearSearchTerm = true)
        {
            if (clearSearchTerm) {
                SearchTerm = "";
            } 
            this.SearchResults?.Clear();
        } 
         
        private Province mSelectedProvince;
        public Province SelectedProvince
        {
            get { return mSelectedProvince; }
            set
            {
                // ProvinceLabel is derived from this value, so its change is raised by hand.
                this.SetProperty(ref this.mSelectedProvince, value);
                RaisePropertyChanged(() => ProvinceLabel);
            }
        }

        /// <summary>
        /// Placeholder text when no province is chosen, otherwise the province's Literal.
        /// </summary>
        public String ProvinceLabel {
            get {
                if(SelectedProvince == null) {
                    return TextResources.provincia_Lbl;
                }

                return SelectedProvince.Literal;
            }

        }

        private bool areFiltersVisible;
        public bool AreFiltersVisible
        {
            get { return areFiltersVisible; }
            set
            {
                this.SetProperty(ref this.areFiltersVisible, value);
            }
        }

        /// <summary>
        /// Hook the view sets so that clearing filters also resets its company-type control; it is
        /// invoked only when assigned.
        /// </summary>
        public Action ClearCompanyTypeFilter;

        private void ClearFilters()
        {
            SelectedProvince = null;
            SelectedCompanyType = null;
            ClearCompanyTypeFilter?.Invoke();
        }

        /// <summary>
        /// Clears only the company type; the province filter stays.
        /// </summary>
        public void ClearSegmentedFilters()
        {
            SelectedCompanyType = null;
            ClearCompanyTypeFilter?.Invoke();
        }

        private bool IsProvincesFilterInUse()
        {
            return SelectedProvince != null;
        }

        /// <summary>
        /// Comparison is ordinal and case-sensitive. After "acme", searching "acme" again keeps the
        /// filters, while "Acme" or "beta" clears them if any filter is set.
        /// </summary>
        private bool NeedToResetFilters(string searchTerm)
        {
            // On the first search lastSearchTerm is null, so a typed term differs from it and any
            // active filter is cleared.
            return !string.Equals(searchTerm, lastSearchTerm) && (SelectedProvince != null || SelectedCompanyType != null);
        }

        private string selectedCompanyType;
        public string SelectedCompanyType {
            get { return selectedCompanyType; }
            set {
                this.SetProperty(ref this.selectedCompanyType, value);
            }
        }

        /// <summary>
        /// Any other value, including null, maps to BOTH, so no type filter is applied.
        /// </summary>
        private CompanyType GetSelectedCompanyType()
        {
            if (selectedCompanyType == "COMPANIES") {
                return CompanyType.COMPANIES;
            }

            if (selectedCompanyType == "SELFEMPLOYED") {
                return CompanyType.SELFEMPLOYED;
            }

            return CompanyType.BOTH;
        }


        /// <summary>
        /// Reads the same Posteriores value that LoadMoreAsync sends as its offset; zero or less
        /// reports no further page. It throws if no search has stored pagination data yet.
        /// </summary>
        public bool CanLoadMore
        {
            get { return LastPaginationData.Posteriores > 0; }
        }

        private enum CompanyType
        {
            BOTH, COMPANIES, SELFEMPLOYED
        };

        public PaginationData LastPaginationData { get; private set; }
        /// <summary>
        /// Row that is last in the collection after the most recent set or append; null when a set
        /// produced no rows.
        /// </summary>
        public CompanyBrowserResultViewModel LastLocalItem { get; private set; }

        private ObservableCollection<CompanyBrowserResultViewModel> mSearchResults;
        public ObservableCollection<CompanyBrowserResultViewModel> SearchResults { get{return mSearchResults;}
            set { this.SetProperty(ref this.mSearchResults, value); }
        }

        public bool IsLastLocalResult(CompanyBrowserResultViewModel item)
        {
            return item == LastLocalItem;
        }

        /// <summary>
        /// A null list becomes empty, and null pagination keeps the previous value. The old
        /// collection is cleared before being replaced, so bindings still holding it see it empty.
        /// </summary>
        public void SetSearchResults(IEnumerable<CompanyBrowserResultViewModel> results, PaginationData paginationData)
        {
            if (results == null) {
                results = new CompanyBrowserResultViewModel[0];
            }
            if (paginationData != null)
            {
                LastPaginationData = paginationData;
            }
            this.SearchResults?.Clear();
            SearchResults = results.ToObservableCollection();
            LastLocalItem = SearchResults.LastOrDefault();
        }

        /// <summary>
        /// Appends to the existing collection, so SearchResults must already be set. Last() throws
        /// if the collection is still empty after adding.
        /// </summary>
        public void AddSearchResults(IEnumerable<CompanyBrowserResultViewModel> results, PaginationData paginationData)
        {
            if (results == null) {
                results = new CompanyBrowserResultViewModel[0];
            }
            if (paginationData != null) {
                LastPaginationData = paginationData;
            }
            SearchResults.AddRange(results);
            LastLocalItem = SearchResults.Last();
        }

        public void DeleteSearchHistoryEntry(string searchEntry)
        {
            searchHistoryManager.DeleteSearch(searchEntry);
        }


    }

    /// <summary>
    /// Builds FormattedStrings in which occurrences of a search term are drawn in MatchColor and
    /// the rest is plain.
    /// </summary>
    static class FormattedMatchTextGenerator
    {
        static readonly Color MatchColor = Color.Blue;


        /// <summary>
        /// Splits an upper-cased copy on the upper-cased term, then cuts pieces of those lengths
        /// from the original string so the original casing is shown. Example: "Acme Foods acme"
        /// with "acme" splits into "", " FOODS ", "", which gives the spans [Acme*][ Foods
        /// ][acme*]. The Length check skips the match span after the last piece.
        /// </summary>
        internal static FormattedString GenerateFormatting(string inputString, string matchString)
        {
            if (!string.IsNullOrEmpty(inputString) && !string.IsNullOrEmpty(matchString))
            {
                string token = matchString.ToUpperInvariant();
                string[] tokens = inputString.ToUpperInvariant().Split(new string[] { token }, System.StringSplitOptions.None);
                var formattedString = new FormattedString();

                for (var count = 0; count < tokens.Length; count++)
                {
                    if (!string.IsNullOrEmpty(tokens[count]))
                        formattedString.Spans.Add(CreateUnmatchedSpan(ExtractFragment(ref inputString, tokens[count].Length)));

                    if (inputString.Length > 0)
                        formattedString.Spans.Add(CreateMatchedSpan(ExtractFragment(ref inputString, token.Length)));
                }

                return formattedString;
            }

            // A null or empty input or term gives one plain span with the input unchanged.
            var fs = new FormattedString();
            fs.Spans.Add(CreateUnmatchedSpan(inputString));
            return fs;
        }



        /// <summary>
        /// Matches whole words only: each space-separated word of the input is compared,
        /// case-insensitively, with every space-separated word of the term. For "Gestion Norte SL"
        /// and "norte" the spans are [Gestion ][Norte*][ ][SL ]. Every word, the last included, is
        /// followed by a space.
        /// </summary>
        internal static FormattedString GenerateFormattingForAdministrator(string inputString, string matchString)
        {
            if (!string.IsNullOrEmpty(inputString) && !string.IsNullOrEmpty(matchString))
            {
                List<string> tokens = matchString.ToUpperInvariant().Split(' ').ToList();

                List<string> words = inputString.Split(' ').ToList();

                FormattedString formattedString = new FormattedString();

                foreach (var Palabra in words)
                {
                    if (tokens.Any(x => x == Palabra.ToUpperInvariant()))
                    {
                        formattedString.Spans.Add(CreateMatchedSpan(Palabra));
                        formattedString.Spans.Add(CreateUnmatchedSpan(" "));
                    }
                    else
                    {
                        formattedString.Spans.Add(CreateUnmatchedSpan(Palabra + " "));
                    }

                }

                return formattedString;
            }


            var fs = new FormattedString();
            fs.Spans.Add(CreateUnmatchedSpan(inputString));
            return fs;
        }


        /// <summary>
        /// Returns a new string with a plain prefix span followed by the same Span objects from
        /// texto, which are not copied.
        /// </summary>
        internal static FormattedString AddAtStart(FormattedString texto, string textonuevo)
        {
            var ft = new FormattedString();
            ft.Spans.Add(CreateUnmatchedSpan(textonuevo));

            foreach (Span lineaX in texto.Spans)
            {
                ft.Spans.Add(lineaX);
            }

            return ft;
        }



        /// <summary>
        /// Returns the first tokenLength characters and shortens input by that amount through ref;
        /// it throws if tokenLength exceeds input's length.
        /// </summary>
        private static string ExtractFragment(ref string input, int tokenLength)
        {
            string output = input.Substring(0, tokenLength);
            input = input.Substring(tokenLength, input.Length - tokenLength);
            return output;
        }

        private static Span CreateMatchedSpan(string text)
        {
            return new Span()
            {
                ForegroundColor = MatchColor,
                Text = text
            };
        }

        private static Span CreateUnmatchedSpan(string text)
        {
            return new Span()
            {
                Text = text
            };
        }

    }
}

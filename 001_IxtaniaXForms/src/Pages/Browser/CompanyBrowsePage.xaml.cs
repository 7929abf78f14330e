/*
 * Drives a company search screen with two states: a header with search history, and a slid-out
 * header with filters and results. Focusing the search bar or picking a history entry slides the
 * header out, while cancel or back slides it in and clears results and filters. Slide animations
 * share one semaphore so only one runs at a time, and mHeaderSlidedOut records which state is
 * current. Typing shows the filters, and changing the province or company type reruns the search
 * while filters are visible; search and load-more errors go through one handler.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Ixtania.XForms.Controls;
using static Ixtania.XForms.Controls.SwipeContentView;
using Ixtania.XForms.Localization;
using Ixtania.XForms.Pages.Base;
using Ixtania.XForms.Utils;
using Ixtania.XForms.ViewModels.Browser;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using xf.popups;
using static Ixtania.XForms.Controls.SegmentedControl;
using Easing = Xamarin.Forms.Easing;
using FocusEventArgs = Xamarin.Forms.FocusEventArgs;
using Frame = Xamarin.Forms.Frame;
using Grid = Xamarin.Forms.Grid;
using ItemTappedEventArgs = Xamarin.Forms.ItemTappedEventArgs;
using ItemVisibilityEventArgs = Xamarin.Forms.ItemVisibilityEventArgs;
using Label = Xamarin.Forms.Label;
using TextChangedEventArgs = Xamarin.Forms.TextChangedEventArgs;
using ValueChangedEventArgs = Ixtania.XForms.Controls.SegmentedControl.ValueChangedEventArgs;

namespace Ixtania.XForms.Pages.Browser
{
    public partial class CompanyBrowsePage : CompanyBrowsePageXaml
    {
        /// <summary>
        /// Count of 1 lets one slide-in or slide-out run at a time, so overlapping triggers wait
        /// instead of animating against each other.
        /// </summary>
        private SemaphoreSlim mSlideAnimSemaphore;
        /// <summary>
        /// Set true when SlideOutHeader finishes and false when SlideInHeader finishes; each slide
        /// method checks it to skip a move already made.
        /// </summary>
        private bool mHeaderSlidedOut;
        /// <summary>
        /// Orientation seen last, compared on each size change so the header is laid out again only
        /// when the orientation flips.
        /// </summary>
        private bool mIsLandscape;
        public SwapPageControl companyTypeFilter;

        public CompanyBrowsePage()
        {
            InitializeComponent();
            mSlideAnimSemaphore = new SemaphoreSlim(1);
            // Two tabs whose TabId values tell company and self-employed results apart; the
            // selected value reaches the view model in CompanyTypeFilter_ValueChanged.
            companyTypeFilter = new SwapPageControl(new System.Collections.Generic.List<SegmentedControlOption>() {
                new SegmentedControlOption() { Text = TextResources.CompanyBrowse_CompaniesFilter, TabId = "COMPANIES" },
                new SegmentedControlOption() { Text = TextResources.CompanyBrowse_SelfEmployedFilter, TabId = "SELFEMPLOYED" },
            });
            companyTypeFilterContainer.Content = companyTypeFilter;
            SubscribeEvents();

            customSearchBar.CancelClick += (s, e) => CancelButtonClickHandler(s, e);
            customSearchBar.SearchCommand += (s, e) => SearchCommandHandler(s, e);
        }

        private async void SearchCommandHandler(object sender, EventArgs e)
        {
            await Search();
        }

        private void CancelButtonClickHandler(object sender, EventArgs e)
        {
            OnSearchCancelButtonClicked();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (ViewModel != null)
            {
                // Lets the view model clear the tab selection in the view without holding a
                // reference to the control.
                ViewModel.ClearCompanyTypeFilter = () =>
                {
                    companyTypeFilter.SelectTab(null);
                };
            }
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Stores the orientation at appearance as the baseline that OnPageSizeChanged compares
            // against.
            mIsLandscape = this.IsLandscape();
        }

        private async Task ShowHeaderIfAppearingFromAnotherWindow()
        {
            if (mHeaderSlidedOut)
            {
                ViewModel.ClearSearchResults();
                await SlideInHeader();
            }
        }

        /// <summary>
        /// Called from the constructor; BarFocused is also removed and added again by the slide
        /// methods as the header moves.
        /// </summary>
        public void SubscribeEvents()
        {
            customSearchBar.BarFocused += OnSearchBarFocused;
            Results.List.ItemTapped += Results_ItemTapped;
            SearchHistory.ItemSelected += OnSearchHistoryItemSelected;
            Results.List.ItemAppearing += OnResultsListItemAppearing;
            SizeChanged += OnPageSizeChanged;
            ProvincesPicker.SelectedIndexChanged += ProvincesPicker_SelectedIndexChanged;
            customSearchBar.TextChanged += SearchBar_TextChanged;
            companyTypeFilter.ValueChanged += CompanyTypeFilter_ValueChanged;
        }

        /// <summary>
        /// Removing a handler that is not attached, such as BarFocused while the header is slid
        /// out, does nothing in C#.
        /// </summary>
        public void UnSubscribeEvents()
        {
            customSearchBar.BarFocused -= OnSearchBarFocused;
            SearchHistory.ItemSelected -= OnSearchHistoryItemSelected;
            Results.List.ItemAppearing -= OnResultsListItemAppearing;
            Results.List.ItemTapped -= Results_ItemTapped;
            SizeChanged -= OnPageSizeChanged;
            ProvincesPicker.SelectedIndexChanged -= ProvincesPicker_SelectedIndexChanged;
            customSearchBar.TextChanged -= SearchBar_TextChanged;
            companyTypeFilter.ValueChanged -= CompanyTypeFilter_ValueChanged;
        }

        private async void CompanyTypeFilter_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            ViewModel.SelectedCompanyType = e.NewValue;

            // Filters are visible only while the search text is not blank, so choosing a tab on an
            // empty search just stores the value.
            if (ViewModel.AreFiltersVisible)
            {
                await Search();
            }
        }

        private async void OnPageSizeChanged(object sender, EventArgs e)
        {
            // After a rotation the header height changes, so a slid-out header is slid out again
            // with ignoreState true to recompute the negative padding; a shown header needs
            // nothing.
            if (mIsLandscape != this.IsLandscape())
            {
                mIsLandscape = this.IsLandscape();
                
                if (mHeaderSlidedOut)
                {
                    await SlideOutHeader(true);
                }
            }
        }

        private async void OnResultsListItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            // Loads the next page once the last locally held result scrolls into view and the view
            // model reports more to fetch; items are cast to CompanyBrowserResultViewModel.
            if (ViewModel.IsLastLocalResult((CompanyBrowserResultViewModel)e.Item) && ViewModel.CanLoadMore)
            {
                try
                {
                    await ViewModel.LoadMoreAsync();
                }
                catch (Exception exception)
                {
                    ProcessException(exception);
                }
            }
        }

        private async void OnSearchCancelButtonClicked()
        {
            // The header comes back first, and SlideInHeader also hides and clears the filters;
            // then the tab selection and the results are reset.
            await SlideInHeader();
            RebuildCompanyTypeFilter();
            ViewModel.ClearSearchResults();
        }

        private async void OnSearchHistoryItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                // Clearing the selection lets the same entry be picked again; the null selection
                // this raises is skipped by the check above.
                ViewModel.SearchTerm = (string) e.SelectedItem;
                ((ListView) sender).SelectedItem = null;
                // The header slide and the search run together, and both are awaited before the
                // handler ends.
                var taskHide = SlideOutHeader();
                var taskSearch = Search();
                await Task.WhenAll(taskHide, taskSearch);
            }
        }

        private async void OnSearchBarFocused(object sender, EventArgs e)
        {
            await SlideOutHeader();
        }

        private async void Results_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (e.Item != null)
            {
                await ViewModel.ShowCompanyDetailAsync((CompanyBrowserResultViewModel)e.Item);
                // Cleared after the detail is shown so the row does not stay selected.
                Results.List.SelectedItem = null;
            }
        }

        private async void ProvincesPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ViewModel.AreFiltersVisible)
            {
                await Search();
            }
        }

        private void SearchBar_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Blank text hides and resets the filters, so the next first character shows them
            // fresh.
            if (string.IsNullOrWhiteSpace(e.NewTextValue))
            {
                HideAndClearFilters();
            }
            else if (!ViewModel.AreFiltersVisible)
            {
                // Only the first character shows the filters; later keystrokes keep them as
                // the user set them.
                ShowFilters();
            }
        }

        private async Task SlideOutHeader(bool ignoreState = false)
        {
            // Waits for the semaphore on a pool thread so the UI thread, which runs the
            // animations, is not blocked while another slide finishes.
            await Task.Run(() => { mSlideAnimSemaphore.Wait(); });
            
            try
            {
                // ignoreState reruns the slide even when already out, which OnPageSizeChanged
                // needs after a rotation.
                if (!mHeaderSlidedOut || ignoreState)
                {
                    Results.IsVisible = true;
                    SearchResultsContainer.IsVisible = true;
                    SearchResultsContainer.InputTransparent = false;
                    SearchHistoryContainer.IsVisible = false;
                    SearchHistoryContainer.InputTransparent = true;
                    customSearchBar.CancelButtonIsVisible = true;

                    // Results state drops the header padding and widens the filter margins;
                    // SlideInHeader restores 0,20,0,40 and 15,5.
                    Header.Padding = new Thickness(0);
                    FiltersContainer.Padding = new Thickness(40, 20, 40, 20);

                    await Task.WhenAll(
                        SlideOutMainLayout(),
                        Header.FadeTo(0, App.AnimationSpeed, Easing.SinOut),
                        Results.FadeTo(1, App.AnimationSpeed, Easing.SinOut),
                        SearchResultsContainer.FadeTo(1, App.AnimationSpeed, Easing.SinOut),
                        SearchHistoryContainer.FadeTo(0, App.AnimationSpeed, Easing.SinOut)
                    );

                    // Focus must not slide the header while it is already out; SlideInHeader
                    // attaches the handler again after refocusing.
                    customSearchBar.BarFocused -= OnSearchBarFocused;

                    mHeaderSlidedOut = true;
                }
            }
            finally
            {
                mSlideAnimSemaphore.Release();
            }
        }

        public async Task SlideInHeader(bool ignoreState = false)
        {
            await Task.Run(() => { mSlideAnimSemaphore.Wait(); });

            try
            {
                if (mHeaderSlidedOut || ignoreState)
                {
                    Header.Padding = new Thickness(0, 20, 0, 40);
                    FiltersContainer.Padding = new Thickness(15, 5);
                    customSearchBar.CancelButtonIsVisible = false;
                    Results.IsVisible = false;
                    // Filters are cleared on each return to the history state, so results and
                    // filters never carry over.
                    HideAndClearFilters();
                    SearchResultsContainer.IsVisible = false;
                    SearchResultsContainer.InputTransparent = true;
                    SearchHistoryContainer.IsVisible = true;
                    SearchHistoryContainer.InputTransparent = false;

                    await Task.WhenAll(
                        SlideInMainLayout(),
                        Header.FadeTo(1, App.AnimationSpeed, Easing.SinOut),
                        Results.FadeTo(0, App.AnimationSpeed, Easing.SinOut),
                        SearchHistoryContainer.FadeTo(1, App.AnimationSpeed, Easing.SinOut),
                        SearchResultsContainer.FadeTo(0, App.AnimationSpeed, Easing.SinOut)
                    );

                    // Focus is set before the handler is reattached, so this focus does not slide
                    // the header straight back out.
                    customSearchBar.FocusBar();
                    customSearchBar.BarFocused += OnSearchBarFocused;

                    mHeaderSlidedOut = false;
                }
            }
            finally
            {
                mSlideAnimSemaphore.Release();
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // While results are shown, Back acts as cancel and returning true keeps the page open;
            // otherwise default handling runs.
            if (SearchResultsContainer.IsVisible)
            {
                OnSearchCancelButtonClicked();
                return true;
            }
            else
            {
                return base.OnBackButtonPressed();
            }
        }

        private void RebuildCompanyTypeFilter()
        {
            // Clear tab selection
            if (companyTypeFilter.SelectedValue != null)
            {
                companyTypeFilter.SelectTab(null);
            }
            
            // The view model's segmented filter values are reset whether or not a tab was
            // selected.
            ViewModel.ClearSegmentedFilters();
        }

        private void ShowFilters()
        {
            // Filters are reset before AreFiltersVisible turns true, so if the picker or tab
            // handlers fire during the reset they see hidden filters and do not search.
            RebuildCompanyTypeFilter();

            ProvincesPicker.SelectedIndex = -1;
            ViewModel.AreFiltersVisible = true;
        }

        private void HideAndClearFilters()
        {
            // Hidden first, so any change events raised by the resets below do not start a search.
            ViewModel.AreFiltersVisible = false;
            ProvincesPicker.SelectedIndex = -1;
            companyTypeFilter.SelectedValue = null;
        }


        private async Task SlideOutMainLayout()
        {
            // Set by the animation's finished callback; waiting on it turns that callback into an
            // awaitable task.
            ManualResetEventSlim finishedEvent = new ManualResetEventSlim(false);

            // Animate runs on the main thread with value going from 0 to 1, so halfway with a
            // 120-unit header the top padding is -65.
            Device.BeginInvokeOnMainThread(() =>
            {
                // The negative top padding moves the layout up step by step to the header height
                // plus 10, for example -(120 + 10) = -130 for a 120-unit header.
                MainLayout.Animate("slideOut", value => { MainLayout.Padding = new Thickness(0, -(Header.Height + 10) * value, 0, 0); },
                    0, 1, App.AnimationRate, App.AnimationSpeed, Easing.SinOut, (d, b) => { finishedEvent.Set(); });
            });

            // Waiting on a pool thread, since blocking the main thread would stop the animation
            // from ever finishing.
            await Task.Run(() =>
            {
                finishedEvent.Wait();
            });
        }

        private async Task SlideInMainLayout()
        {
            ManualResetEventSlim finishedEvent = new ManualResetEventSlim(false);

            // Same padding formula as SlideOutMainLayout with value going from 1 to 0, reversing
            // the slide.
            Device.BeginInvokeOnMainThread(() =>
            {
                // The value runs down to 0, which gives a top padding of 0, so the layout returns to
                // its resting position.
                MainLayout.Animate("slideIn", value => { MainLayout.Padding = new Thickness(0, -(Header.Height + 10) * value, 0, 0); },
                    1, 0, App.AnimationRate, App.AnimationSpeed, Easing.SinOut, (d, b) => { finishedEvent.Set(); });
            });
            
            // Same pool-thread wait as SlideOutMainLayout, released by the finished callback.
            await Task.Run(() =>
            {
                finishedEvent.Wait();
            });
        }

        private async Task Search()
        {
            try
            {
                await ViewModel.SearchAsync();
                
                // Scrolls only when results exist, since ScrollToFirstResult takes the first item
                // of the list.
                if (HasSearchResults())
                {
                    ScrollToFirstResult();
                }
            }
            catch (Exception exception)
            {
                ProcessException(exception);
            }
        }

        private void ScrollToFirstResult()
        {
            var firstCompany = ViewModel.SearchResults.FirstOrDefault();
            // Jumps without animation so new results start at the top of the list.
            Results?.List.ScrollTo(firstCompany, ScrollToPosition.Start, false);
        }

        private bool HasSearchResults()
        {
            // Null and empty result lists both count as no results.
            return ViewModel.SearchResults != null && ViewModel.SearchResults.Count > 0;
        }

        private async void ProcessException(Exception exception)
        {
            // An empty result list shows a toast and an emptied result set. A request that could
            // not be made is shown in a dialog with its message; other exceptions follow an error
            // that the service call has already shown, and are dropped.
            if (exception is Data.Exceptions.ListEmptyException)
            {
                DependencyService.Get<Data.Interfaces.Platform.IToast>().ToastForTextLongDuration(TextResources.CompanyBrowsePage_NoResultsMessage);
                ViewModel.ClearSearchResults(false);
                ViewModel.SetSearchResults(null, null);
            }
            else if (exception is System.Net.Http.HttpRequestException)
            {
                this.DisplayOkDialog(TextResources.Global_Error, exception.Message);
            }
        }

        public void OnDeleteSearchHistoryEntry(object sender, EventArgs e)
        {
            // Entry text arrives either as the Parameter of a SwipeContentView ActionEventArgs or
            // as the CommandParameter of a MenuItem sender; both are cast to string.
            if (e is ActionEventArgs)
            {
                ViewModel.DeleteSearchHistoryEntry((string)((ActionEventArgs)e).Parameter);
            }
            else
            {
                ViewModel.DeleteSearchHistoryEntry((string)((MenuItem)sender).CommandParameter);
            }
        }
    }

    /// <summary>
    /// Non-generic base that fixes ModelBoundContentPage to CompanyBrowseViewModel for the XAML
    /// partial class.
    /// </summary>
    public abstract class CompanyBrowsePageXaml : ModelBoundContentPage<CompanyBrowseViewModel> { }
}

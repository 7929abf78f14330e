/*
 * Drives an administrator search page that switches between a header-plus-search-history view and
 * a full-height results view. Focusing the search bar or picking a history entry slides the header
 * out and shows the results. Cancel or Back slides the header back in and clears the results. Both
 * slide methods share a one-permit semaphore and the mHeaderSlidedOut flag, so transitions never
 * interleave and each runs only from the matching state. Searches and paged loading go through the
 * view model, and their failures end in ProcessException, which shows an empty result as a toast
 * rather than an error dialog.
 */
using System;
using System.Threading.Tasks;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ixtania.XForms.ViewModels.Browser;
using Ixtania.XForms.Controls;
using Ixtania.XForms.Data.Exceptions;
using Ixtania.XForms.Localization;
using Ixtania.XForms.Statics;
using Ixtania.XForms.Data.Interfaces.Platform;
using xf.popups;
using Ixtania.XForms.Utils;
using System.Linq;

namespace Ixtania.XForms.Pages.Browser
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AdministratorBrowsePage : AdministratorBrowsePageXaml
	{
		/// <summary>
		/// Lock with one permit that SlideOutHeader and SlideInHeader both hold while they change
		/// padding, visibility and opacity.
		/// </summary>
		private SemaphoreSlim mSlideAnimSemaphore;
		/// <summary>
		/// True once a slide-out has finished and false once a slide-in has finished; it selects
		/// which transition may run.
		/// </summary>
		private bool mHeaderSlidedOut;
		/// <summary>
		/// Orientation recorded at OnAppearing and at each rotation, so OnPageSizeChanged reacts
		/// only to real orientation changes and not to every resize.
		/// </summary>
		private bool mIsLandscape;

		public AdministratorBrowsePage()
		{
			InitializeComponent();

			// Starting count 1 makes the semaphore a mutex, and both slide methods wait on it from
			// a pool thread so the UI thread never blocks.
			this.mSlideAnimSemaphore = new SemaphoreSlim(1);


			// Runs after InitializeComponent because the handlers attach to elements created from
			// XAML.
			SubscribeEvents();

            this.customSearchBar.CancelClick += delegate
			{
				CancelButtonClickHandler();
			};

            this.customSearchBar.SearchCommand += delegate (object s, EventArgs e)
			{
				SearchCommandHandler (s, e);
			};

		
		}

		private async void SearchCommandHandler(object sender, EventArgs e)
		{
			await this.Search();
		}



		protected async override void OnAppearing()
		{
			base.OnAppearing();
			this.mIsLandscape = this.IsLandscape();
		}


		protected override bool OnBackButtonPressed()
		{
            // While results are shown, Back returns to the history view and returning true
            // consumes the press, so the page stays open.
            if (this.SearchResultsContainer.IsVisible)
            {
                OnCancelButtonClicked();
            }
            else
            {
                return base.OnBackButtonPressed();
            }

            return true;
		}


		private void CancelButtonClickHandler()
		{
			OnCancelButtonClicked();
		}

		// ========================================================================== //
		// EVENTS
		// ========================================================================== //
		public void SubscribeEvents()
		{
			// SlideOutHeader detaches this handler and SlideInHeader re-attaches it, so focusing
			// the bar again while results are shown does not restart the slide.
			this.customSearchBar.BarFocused += this.OnSearchBarFocused;
			this.SearchHistory.ItemSelected += this.OnSearchHistoryItemSelected;
			this.Results.List.ItemAppearing += this.OnResultItemAppearing;
			this.Results.List.ItemTapped += Results_ItemTapped;
			this.SizeChanged += this.OnPageSizeChanged;
		}

		public void UnSubscribeEvents()
		{
			this.customSearchBar.BarFocused -= this.OnSearchBarFocused;
			this.SearchHistory.ItemSelected -= this.OnSearchHistoryItemSelected;
			this.Results.List.ItemAppearing -= this.OnResultItemAppearing;
			this.Results.List.ItemTapped -= Results_ItemTapped;
			this.SizeChanged -= this.OnPageSizeChanged;
		}

		private async void OnSearchBarFocused(object sender, FocusEventArgs e)
		{
			await this.SlideOutHeader();
		}

		private async void OnCancelButtonClicked()
		{
			await this.SlideInHeader();
			this.ViewModel.ClearSearchResults(true);
		}

		private async void OnSearchHistoryItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			if (e.SelectedItem != null)
			{
				// History entries are plain strings; clearing the selection lets a second tap on
				// the same entry raise the event again.
				ViewModel.SearchTerm = (string)e.SelectedItem;
				((ListView)sender).SelectedItem = null;
				await this.SlideOutHeader();
				await this.Search();
			}
		}

		private async void OnResultItemAppearing(object sender, ItemVisibilityEventArgs e)
		{
			// Paging: showing the last loaded row, while the view model reports more to load,
			// fetches the next page.
			if (this.ViewModel.IsLastLocalResult((AdministratorBrowseResultViewModel)e.Item) && ViewModel.CanLoadMore)
			{
				try
				{
					await this.ViewModel.LoadMoreAsync();
				}
				catch (Exception ex)
				{
					this.ProcessException(ex);
				}
			}
		}

		private async void OnPageSizeChanged(object sender, EventArgs e)
		{
			if (mIsLandscape != this.IsLandscape())
			{
				mIsLandscape = this.IsLandscape();
				// After a rotation, the slide-out is re-run with ignoreState while the header is
				// out, so MainLayout's negative top padding is rebuilt from the new header height.
				if (this.mHeaderSlidedOut)
				{
					await this.SlideOutHeader(true);
				}
			}
		}

		// ========================================================================== //
		// RESULTS HANDLING
		// ========================================================================== //
		void Results_ItemTapped(object sender, ItemTappedEventArgs e)
		{
			// Taps are ignored while busy; clearing the selection removes the highlight so the
			// same row can be opened again.
			if (!this.IsBusy && (e.Item != null))
			{
				ViewModel.ShowAdminDetailAsync((AdministratorBrowseResultViewModel)e.Item);
				this.Results.List.SelectedItem = null;
			}
		}

		private void Results_ItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			// Uses the same busy and null guard as Results_ItemTapped, for selection events.
			if (!this.IsBusy && (e.SelectedItem != null))
			{
				ViewModel.ShowAdminDetailAsync((AdministratorBrowseResultViewModel)e.SelectedItem);
				this.Results.List.SelectedItem = null;
			}
		}

		// ========================================================================== //
		// MOSTLY ANIMATIONS AND EVENTS
		// ========================================================================== //

		private async Task SlideOutHeader(bool ignoreState = false)
		{
			// Wait is a blocking call, so it runs on a pool thread and the await frees the caller.
			await Task.Run(() => {
				this.mSlideAnimSemaphore.Wait();
			});

			try
			{
				this.SearchResultsContainer.IsVisible = true;
				this.SearchHistoryContainer.IsVisible = false;
				this.SearchHistoryContainer.InputTransparent = true;

				// Runs when the header is still in, or when ignoreState forces it after a rotation
				// even though it is already out.
				if (!this.mHeaderSlidedOut | ignoreState)
				{
					this.Results.IsVisible = true;
					this.customSearchBar.CancelButtonIsVisible = true;

					this.Header.Padding = new Thickness(0);
					this.FiltersContainer.Padding = new Thickness(40, 20, 40, 20);


					// The five animations run together, and the await ends when the longest one
					// finishes.
					await Task.WhenAll(
						this.SlideOutMainLayout(),
						this.Header.FadeTo(0, App.AnimationSpeed, Easing.SinOut),
						this.Results.FadeTo(1, App.AnimationSpeed, Easing.SinOut),
						this.SearchHistoryContainer.FadeTo(0, App.AnimationSpeed, Easing.SinOut),
						this.SearchResultsContainer.FadeTo(1, App.AnimationSpeed, Easing.SinOut)
					);
                    this.customSearchBar.BarFocused -= this.OnSearchBarFocused;
                    this.mHeaderSlidedOut = true;
                }

			}
			finally
			{
				// The permit is released even if an animation throws, so later slides cannot
				// deadlock.
				this.mSlideAnimSemaphore.Release();
			}

		}

		public async Task SlideInHeader(bool ignoreState = false)
		{
			await Task.Run(() => {
				this.mSlideAnimSemaphore.Wait();
			});

			try
			{
				// Reverses SlideOutHeader only when the header is out, unless ignoreState forces
				// it.
				if (this.mHeaderSlidedOut | ignoreState)
				{
					this.Header.Padding = new Thickness(0, 20, 0, 20);
					this.FiltersContainer.Padding = new Thickness(15, 5, 15, 5);

					this.customSearchBar.CancelButtonIsVisible = false;
					this.Results.IsVisible = false;
					this.SearchResultsContainer.IsVisible = false;
					this.SearchHistoryContainer.IsVisible = true;
					this.SearchHistoryContainer.InputTransparent = false;

					await Task.WhenAll(
						this.SlideInMainLayout(),
						this.Header.FadeTo(1, App.AnimationSpeed, Easing.SinOut),
						this.Results.FadeTo(0, App.AnimationSpeed, Easing.SinOut),
						this.SearchHistoryContainer.FadeTo(1, App.AnimationSpeed, Easing.SinOut),
						this.SearchResultsContainer.FadeTo(0, App.AnimationSpeed, Easing.SinOut)
					);

					// Focus is set before the handler is re-attached, so if FocusBar raises
					// BarFocused it cannot start a new slide-out through OnSearchBarFocused.
					this.customSearchBar.FocusBar();
					this.customSearchBar.BarFocused += this.OnSearchBarFocused;
					this.mHeaderSlidedOut = false;
				}

			}
			finally
			{
				this.mSlideAnimSemaphore.Release();
			}
		}

		private async Task SlideOutMainLayout()
		{
            // Animate runs on the main thread and its finished callback sets the event. The caller
            // waits for it on a pool thread so the returned Task completes with the animation.
            // Each tick sets the same padding: a 60-unit header gives a top of -70, which pulls
            // the layout up over the header.
            var finishedEvent = new ManualResetEventSlim(false);

            Device.BeginInvokeOnMainThread(() =>
            {
                MainLayout.Animate("slideOut",
                    value =>
                    {
                        MainLayout.Padding = new Thickness(0, -(Header.Height + 10), 0, 0);
                    },
                    0,
                    1,
                    App.AnimationRate,
                    App.AnimationSpeed,
                    Easing.SinOut,
                    (d, b) =>
                    {
                        finishedEvent.Set();
                    });
            });

            await Task.Run(() =>
            {
                finishedEvent.Wait();
            });
		}

		private async Task SlideInMainLayout()
		{
            // Same handshake as SlideOutMainLayout, but each tick resets MainLayout's padding to
            // zero.
            var finishedEvent = new ManualResetEventSlim(false);

            Device.BeginInvokeOnMainThread(() =>
            {
                MainLayout.Animate("slideIn",
                    value =>
                    {
                        MainLayout.Padding = new Thickness(0, 0, 0, 0);
                    },
                    1,
                    0,
                    App.AnimationRate,
                    App.AnimationSpeed,
                    Easing.SinOut,
                    (d, b) => 
                    {
                        finishedEvent.Set();
                    });
            });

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
				// The scroll happens only when results exist, because FirstOrDefault on an empty
				// list gives no item to scroll to.
				if (HasSearchResults())
				{
					ScrollToFirstResult();
				}
			}
			catch (Exception ex)
			{
				this.ProcessException(ex);
			}
		}

		private void ScrollToFirstResult()
		{
			// The jump is not animated, so a new search always opens at its first result.
			Results?.List.ScrollTo(this.ViewModel.SearchResults.FirstOrDefault(), ScrollToPosition.Start, false);
		}

		private bool HasSearchResults()
		{
			return ViewModel.SearchResults != null && ViewModel.SearchResults.Count > 0;
		}

		private async void ProcessException(Exception exception)
		{
			// An empty result is shown as a toast. The results are cleared and IsBusy is reset
			// because the search stopped early, and an error dialog is used only for other
			// exceptions.
			if (exception is ListEmptyException)
			{
				DependencyService.Get<IToast>().ToastForTextLongDuration(TextResources.AdministratorBrowsePage_NoResultsMessage);
				this.ViewModel.ClearSearchResults(false);
				this.ViewModel.SetSearchResults(null, null);
				this.IsBusy = false;
			}
			else
			{
				this.DisplayOkDialog(TextResources.Global_Error, exception.Message);
			}
		}

		public void OnDeleteSearchHistoryEntry(object sender, EventArgs e)
		{
			// A swipe action carries the history entry in Parameter; otherwise the sender is a
			// context MenuItem that carries it in CommandParameter.
			if (e is SwipeContentView.ActionEventArgs)
			{
				this.ViewModel.DeleteSearchHistoryEntry((string)((SwipeContentView.ActionEventArgs)e).Parameter);
				return;
			}
			this.ViewModel.DeleteSearchHistoryEntry((string)((MenuItem)sender).CommandParameter);
		}

	}

	/// <summary>
	/// Non-generic base that closes ModelBoundContentPage over AdministratorBrowseViewModel for the
	/// partial class to derive from.
	/// </summary>
	public abstract class AdministratorBrowsePageXaml : ModelBoundContentPage<AdministratorBrowseViewModel> { }
}

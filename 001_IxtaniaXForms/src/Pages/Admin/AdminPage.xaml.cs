/*
 * Shows an administrator view model in two tabs, card and report, chosen through a segmented
 * control placed in segmentedControlWrapper. The card tab lists the view model's non-empty titled
 * groups. The report tab fetches a report asynchronously and asks the user to confirm buying it
 * unless Report_Is_Paid is set. Both tabs build their views first and then post one replacement of
 * infoStack's children to the main thread.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CarouselView.FormsPlugin.Abstractions;
using Ixtania.XForms.Controls;
using Ixtania.XForms.Controls.InfoBlocks;
using Ixtania.XForms.Localization;
using Ixtania.XForms.Statics;
using Ixtania.XForms.Utils;
using Ixtania.XForms.ViewModels.Admin;
using Ixtania.XForms.ViewModels.InfoBlocks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using xf.popups;

namespace Ixtania.XForms.Pages.Admin
{
  public partial class AdminPage : AdminPageXaml
  {
	#region Fields
	private const string SEGMENTEDCONTROL_TAB_CARD_ID      = "CardId";
		private const string SEGMENTEDCONTROL_TAB_REPORT_ID    = "ReportId";
		private       SwapPageControl segmentedControl;
		/// <summary>
		/// Each Draw method sets its own flag and clears the other, so only switching tabs causes a
		/// redraw.
		/// </summary>
		private bool cardViewRendered;
		private bool reportViewRendered;
		#endregion

    #region Costructor
    public AdminPage(AdminViewModel admin, bool GoToReport = false)
    {
      InitializeComponent();
      this.BindingContext = admin;
      // This must come before SelectTab below, because it creates the segmentedControl field.
      RenderTopOptions();


	  // Card drawing starts without being awaited. DrawCard posts its UI update to the main thread
	  // itself.
	  Task.Run(() => {
	  	return DrawCard();
	  });
	  if (GoToReport)
	  {
			segmentedControl.SelectTab(SEGMENTEDCONTROL_TAB_REPORT_ID);
	  }
    }
		#endregion
    
		#region Properties
		#endregion
    
		#region Methods Virtuals and Overrides
		private void RenderToolbar()
		{
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			SubscribeEvents();
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			UnSubscribeEvents();
		}

		#endregion
        
		#region Methods

		private void SubscribeEvents()
		{
		}

		private void UnSubscribeEvents()
		{
		}


		/// <summary>
		/// Runs only when a report exists. It asks the user to buy the report at the view model's
		/// price; on confirmation it selects the report tab and marks the report paid.
		/// </summary>
		private async void BtnGoToReport_OnClick()
		{
			if (ViewModel.HasReport)
			{
				string secondLine = string.Format(TextResources.BuyAdministratorReport_Price_Text, this.ViewModel.Report_Info.Report_Price, "");
				if (await this.DisplayOkCancelDialog(TextResources.BuyAdministratorReport_Text, secondLine, TextResources.Buy_Btn, TextResources.DontBuy_Btn))
				{
					segmentedControl.SelectTab(SEGMENTEDCONTROL_TAB_REPORT_ID);
					this.ViewModel.Report_Is_Paid = true;
				}
			}
		}
		/// <summary>
		/// Scrolls to the top, then draws the card tab. For the report tab, it draws the report if
		/// it is paid or after a confirmed purchase. Any exception is shown in an OK dialog.
		/// </summary>
		private async void SegmentedControl_ValueChanged(object sender, EventArgs e)
		{
			
			try
			{
				this.viewContainer.ScrollToAsync(0, 0, false);
				var segmentedControl = sender as SegmentedControl;
				if (segmentedControl != null)
				{
					if (SEGMENTEDCONTROL_TAB_CARD_ID.Equals(segmentedControl.SelectedValue))
					{
						await DrawCard();
					}
					else if (this.ViewModel.Report_Is_Paid) {
						await DrawReport();
					}
					else
					{
						
						if (await this.DisplayOkCancelDialog(TextResources.BuyAdministratorReport_Text, string.Format(TextResources.BuyAdministratorReport_Price_Text, this.ViewModel.Report_Info.Report_Price, ""), TextResources.Buy_Btn, TextResources.DontBuy_Btn))
						{
							await DrawReport();
							this.ViewModel.Report_Is_Paid = true;
						}
						else
						{
							// Declining rebuilds the control with Card selected, so the selection
							// moves off the unpaid report tab.
							AppendSegmentedControl();
						}
					}
				}
			}catch(Exception exception){ this.DisplayOkDialog(TextResources.Global_Error, exception.Message); }
    }

	  private async Task DrawReport()
	  {
		  // Both flags change before the await, so a second call during the fetch returns at once,
		  // and a later DrawCard redraws.
		  if (!reportViewRendered)
		  {
				cardViewRendered = false;
				reportViewRendered = true;
				var report = await ViewModel.GetAdminReportAsync().ConfigureAwait(false);
				var views = new List<View>();
				foreach (var info in report.InfoElements)
				{
					// Person entries inside titled groups are flagged fromAdmin before their
					// controls are built.
					if (info is TitledInfoGroup)
					{
						foreach (var person in ((TitledInfoGroup)info).InfoElements)
						{
							if(person is PersonInfo)
							{
								((PersonInfo)person).fromAdmin = true;
							}
						}
					}
					views.Add(InfoElementFactory.GetInfoBlockControl(info, 0, 0));
				}
				// ConfigureAwait(false) may leave this code off the UI thread, so the children are
				// replaced through BeginInvokeOnMainThread. The await ends once that work is
				// queued, not when it has run.
				await Task.Run(() =>
				{
					Device.BeginInvokeOnMainThread(() =>
					{
						DrawInUI(infoStack, views);
					});
				});
			}
		}
		private async Task DrawCard()
		{
			if (!cardViewRendered)
			{
				reportViewRendered = false;
				cardViewRendered = true;
				var views = await RenderCardTab().ConfigureAwait(false);
				await Task.Run(() =>
				{
					Device.BeginInvokeOnMainThread(() =>
					{
						DrawInUI(infoStack, views);
					});
				});
			}
		}

		/// <summary>
		/// Replaces all children of layout with views and sets spacing to zero. Callers invoke it
		/// on the main thread.
		/// </summary>
		private void DrawInUI(StackLayout layout, IList<View> views)
		{
			layout.Children.Clear();
			foreach(var view in views)
			{
				layout.Children.Add(view);
			}
			layout.Spacing = 0;
		}

		private void RenderTopOptions()
		{
			RenderCardReportOptionsOnly();
		}
		private void RenderLogInOrRegisterToSeeMoreInfo()
		{
			AppendLabel(TextResources.RegisterToSeeMoreInfo, () => {
				App.Current.GoToWelcome();
			});
		}
		private void RenderCardReportOptionsOnly()
		{
			AppendSegmentedControl();
		}
		private void RenderCardReportOptionsAndBecomeAClientForMoreInfo()
		{
			AppendSegmentedControl();
			AppendLabel(TextResources.BecomeAClientToSeeMoreInfo, () => {
			});
		}

		/// <summary>
		/// Clearing the wrapper first means each call replaces the control rather than stacking
		/// another. The handler is attached before Card is selected.
		/// </summary>
		private void AppendSegmentedControl()
		{
			segmentedControl = new SwapPageControl(new List<SegmentedControlOption> {
				new SegmentedControlOption {
					Text  = TextResources.Card,
					TabId = SEGMENTEDCONTROL_TAB_CARD_ID
				},
				new SegmentedControlOption {
					Text  = TextResources.Report,
					TabId = SEGMENTEDCONTROL_TAB_REPORT_ID
				}
			});
			segmentedControl.ValueChanged += SegmentedControl_ValueChanged;
			segmentedControl.SelectedValue = SEGMENTEDCONTROL_TAB_CARD_ID;
			segmentedControlWrapper.Children.Clear();
			segmentedControlWrapper.Children.Add(segmentedControl);
		}

		/// <summary>
		/// Adds a single-tap underlined label, indented five units on the left, to headerStack
		/// without clearing what is already there.
		/// </summary>
		private void AppendLabel(string text, Action action)
		{
			var TapLabel = new UnderlinedLabel {
				Text      = text,
				TextColor = Palette.TextColor
			};
			TapLabel.GestureRecognizers.Add(new TapGestureRecognizer {
				NumberOfTapsRequired = 1,
				Command              = new Command(() => { action.Invoke(); })
			});
			var layout = new StackLayout();
			layout.Padding = new Thickness(5, 0, 0, 0);
			layout.Children.Add(TapLabel);
			headerStack.Children.Add(layout);
		}

		private async Task<IList<View>> RenderCardTab()
		{
			var views = new List<View>();
			// The foreach casts each block to TitledInfoGroup, and groups with no elements get no
			// control.
			foreach (TitledInfoGroup block in this.ViewModel.Blocks)
			{
				if (block.InfoElements.Count > 0)
				{
					views.Add(new TitledInfoGroupControl(block));
				}
			}
			return views;
		}
    #endregion
  }

  public abstract class AdminPageXaml : ModelBoundContentPage<AdminViewModel>
  {
  }
}

/*
 * Shows one company as a page with a Card tab of info groups and, when the company has a report, a
 * Report tab whose content is fetched only once it is paid for or bought. Tab switches, the four
 * section buy handlers and HTML links routed through BuyButtonClicked all build a list of views
 * and pass it to DrawInUI. DrawInUI hides what infoStack already holds and appends the new views.
 * RenderReportTab stores the report's four price-info objects on the view model, and the buy
 * dialogs read their prices from those objects. A SlideOverKit options panel opens from the
 * toolbar, and SlideMenuIsVisible tracks whether it is shown, updated only through
 * VisibilityChanged.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ixtania.XForms.Controls;
using Ixtania.XForms.Controls.InfoBlocks;
using Ixtania.XForms.Localization;
using Ixtania.XForms.Pages.Research;
using Ixtania.XForms.Pages.Wallet;
using Ixtania.XForms.Research;
using Ixtania.XForms.Statics;
using Ixtania.XForms.ViewModels.Company;
using Ixtania.XForms.ViewModels.InfoBlocks;
using Ixtania.XForms.Wallet;
using Xamarin.Forms;
using SlideOverKit;
using xf.popups;


namespace Ixtania.XForms.Pages.Company
{
    public partial class CompanyMasterPage : CompanyMasterPageXaml, IMenuContainerPage
    {
        bool FirstLoad;
        /// <summary>
        /// Tab ids are compared with the segmented control's SelectedValue to tell which tab is
        /// active; the Card id is also the initial selection.
        /// </summary>
        const string SEGMENTEDCONTROL_TAB_CARD_ID = "CardId";
        const string SEGMENTEDCONTROL_TAB_REPORT_ID = "ReportId";

        const double SegmentedOptionsHeight = 58;
        /// <summary>
        /// Created only by AppendSegmentedControl, which runs only when ViewModel.HasReport, and
        /// replaced each time it runs; uses outside the tab handler rely on that condition.
        /// </summary>
        SwapPageControl segmentedControl;

        /// <summary>
        /// Options panel handed to SlideOverKit through SlideMenu; its three events lead to
        /// research, wallet and closing the panel.
        /// </summary>
        CompanyOptionsView companyOptions;

        /// <summary>
        /// Assigned by the SlideOverKit host; until then the null-conditional calls on these
        /// actions do nothing.
        /// </summary>
        public System.Action HideMenuAction { get; set; }
        public System.Action ShowMenuAction { get; set; }

        public SlideMenuView SlideMenu { get; set; }

        /// <summary>
        /// Mirrors the panel's shown state as reported through VisibilityChanged, so
        /// OnMenuButtonClick can work as a toggle.
        /// </summary>
        bool SlideMenuIsVisible { get; set; }

        // Gets reported when SlideMenus gets revealed or hidden
        public System.Action<bool> VisibilityChanged { get; set; }

        // Menu Button pressed
        void OnMenuButtonClick()
        {
            if (SlideMenuIsVisible)
            {
                // Hide SlideOverKit Menu if visible and same button clicked
                HideMenuAction?.Invoke();
            }
            else
            {
                ShowSlideOverKitMenu();
            }
        }

        // SlideOverKit menu visibility changed
        void OnSlideOverKitVisibilityChanged(bool slideOverKitViewVisibility)
        {
            // Set state
            SlideMenuIsVisible = slideOverKitViewVisibility;
        }

        // Reveal SlideOverKit menu
        void ShowSlideOverKitMenu()
        {
            // Reveal SlideOverKit menu
            ShowMenuAction?.Invoke();
        }

        /// <summary>
        /// Order matters: BindingContext is set first because the title, segmented control and card
        /// tab all read ViewModel. The card tab is built by waiting on RenderCardTab's result, and
        /// since that method contains no await it completes within this call.
        /// </summary>
        public CompanyMasterPage(CompanyViewModel company, bool GoToReport = false)
        {
            InitializeComponent();
            BindingContext = company;
            RenderTopOptions();

            DrawInUI(RenderCardTab().Result);
            RenderToolbar();

            companyOptions = new CompanyOptionsView(company)
            {
                AnimationDurationMillisecond = 500
            };

            companyOptions.OnCloseRequested += CompanyOptions_OnCloseRequested;
            companyOptions.OnAddToWalletClicked += CompanyOptions_OnAddToWalletClicked;
            companyOptions.OnDemandResearchClicked += CompanyOptions_OnDemandResearchClicked;
            SlideMenu = companyOptions;
            // SlideOverKit reports each reveal and hide here, keeping SlideMenuIsVisible in step
            // with the panel.
            VisibilityChanged = slideOverKitViewVisibility =>
            {
                OnSlideOverKitVisibilityChanged(slideOverKitViewVisibility);
            };

            // Needs the company to have a report, because segmentedControl is created only then
            // and is otherwise still null here.
            if (GoToReport)
            {
                segmentedControl.SelectTab(SEGMENTEDCONTROL_TAB_REPORT_ID);
            }

        }

        private void RenderToolbar()
        {
            // The menu button, and with it this route to the options panel, is offered only when
            // UserInfo.AdvancedOptions is set.
            if (UserInfo.AdvancedOptions) { 
                ToolbarItems.Add(
                    new ToolbarItem(TextResources.Menu_Title,
                                    ImageNames.MENU_PLUS_WHITE,
                                    () =>
                                    {
                                        OnMenuButtonClick();
                                    })
                );
            }
        }



        /// <summary>
        /// Runs when the constructor assigns BindingContext, so the page title follows the bound
        /// company's name.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            Title = ViewModel.Title_Name;
        }

        /// <summary>
        /// Shared buy flow, repeated by the EBE, ICIRED and RIJ handlers: if the section exists and
        /// is paid, raise its demand flag and refetch the report; otherwise show a buy dialog with
        /// the section's price and refetch only if it returns true. If the section is missing, the
        /// handler returns without doing anything further.
        /// </summary>
        public async void Btn_RAI_OnClick()
        {
            ViewModel.RAI_Demand = true;
            if (ViewModel.HasRAI)
            {
                if (ViewModel.RAI_Is_Paid)
                {
                    ViewModel.RAI_Demand = true;
                    LoadReportAfterBuy();
                }
                else
                {
                    // The section price fills the first placeholder of the localized template, so
                    // the dialog text shows whatever RAI_Info last received from RenderReportTab.
                    bool btnBuyPressed = await this.DisplayOkCancelDialog(
                            TextResources.BuyRAIReport_Text,
                            String.Format(TextResources.BuyRAIReport_Price_Text, ViewModel.RAI_Info.RAI_Price),
                            TextResources.Buy_Btn, TextResources.DontBuy_Btn);
                    if (btnBuyPressed)
                    {
                        ViewModel.RAI_Demand = true;
                        LoadReportAfterBuy();
                    }
                }
            }
        }
        /// <summary>
        /// Same flow as Btn_RAI_OnClick for the EBE section, with the price taken from EBE_Info.
        /// </summary>
        public async void Btn_EBE_OnClick()
        {
            if (ViewModel.HasEBE)
            {
                if (ViewModel.EBE_Is_Paid)
                {
                    ViewModel.EBE_Demand = true;
                    LoadReportAfterBuy();
                }
                else {
                    bool btnBuyPressed = await this.DisplayOkCancelDialog(
                            TextResources.BuyEBEReport_Text,
                            String.Format(TextResources.BuyEBEReport_Price_Text, ViewModel.EBE_Info.EBE_Price),
                            TextResources.Buy_Btn, TextResources.DontBuy_Btn);
                    if (btnBuyPressed)
                    {
                        ViewModel.EBE_Demand = true;
                        LoadReportAfterBuy();
                    }
            }
        }
        }
        /// <summary>
        /// Same flow for the ICIRED section, with the price taken from ICIRED_Info.
        /// </summary>
        public async void Btn_ICIRED_OnClick()
        {
            if (ViewModel.HasICIRED)
            {
                if (ViewModel.ICIRED_Is_Paid)
                {
                    ViewModel.ICIRED_Demand = true;
                    LoadReportAfterBuy();
                }
                else
                {
                    bool btnBuyPressed = await this.DisplayOkCancelDialog(
                            TextResources.BuyICIREDReport_Text,
                            String.Format(TextResources.BuyICIREDReport_Price_Text, ViewModel.ICIRED_Info.ICIRED_Price),
                            TextResources.Buy_Btn, TextResources.DontBuy_Btn);
                    if (btnBuyPressed)
                    {
                        ViewModel.ICIRED_Demand = true;
                        LoadReportAfterBuy();
                    }
                }
            }
        }
        /// <summary>
        /// Same flow for the RIJ section, with the price taken from RIJ_Info.
        /// </summary>
        public async void Btn_RIJ_OnClick()
        {
            if (ViewModel.HasRIJ)
            {
                if (ViewModel.RIJ_Is_Paid)
                {
                    ViewModel.RIJ_Demand = true;
                    LoadReportAfterBuy();
                }
                else
                {
                    bool btnBuyPressed = await this.DisplayOkCancelDialog(
                            TextResources.BuyRIJReport_Text,
                            String.Format(TextResources.BuyRIJReport_Price_Text, ViewModel.RIJ_Info.RIJ_Price),
                            TextResources.Buy_Btn, TextResources.DontBuy_Btn);
                    if (btnBuyPressed)
                    {
                        ViewModel.RIJ_Demand = true;
                        LoadReportAfterBuy();
                    }
                }
            }
        }

        /// <summary>
        /// Callers do not await this. It refetches the whole report through RenderReportTab, which
        /// also refreshes the four price-info objects and hides the current views, then draws the
        /// result on the main thread.
        /// </summary>
        async void LoadReportAfterBuy()
        {
            IList<View> tabViews = await RenderReportTab();

            if (tabViews != null)
            {
                Device.BeginInvokeOnMainThread(() => { DrawInUI(tabViews); });
            }
        }


        /// <summary>
        /// On confirmation this switches to the Report tab and marks the report paid; an empty
        /// string is passed as a second format argument to the price template.
        /// </summary>
        async void BtnGoToReport_OnClick()
        {
            if (ViewModel.HasReport)
            {
                bool btnBuyPressed = await this.DisplayOkCancelDialog(
                        TextResources.BuyCompanyReport_Text,
                        String.Format(TextResources.BuyCompanyReport_Price_Text, ViewModel.Report_Info.Report_Price, ""),
                        TextResources.Buy_Btn, TextResources.DontBuy_Btn);
                if (btnBuyPressed)
                {
                    segmentedControl.SelectTab(SEGMENTEDCONTROL_TAB_REPORT_ID);
                    ViewModel.Report_Is_Paid = true;
                }
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        /// <summary>
        /// Desde el html del reporte puede pedir que le hagan click a un link de comprar, para redireccionar a los métodos internos de esta clase
        /// </summary>
        public void BuyButtonClicked(string Parametro)
        {
            // Matching ignores case, so "RAI" and "rai" both reach Btn_RAI_OnClick; any other
            // value does nothing. The checks are separate ifs, but at most one can match because
            // the four strings differ.
            if (Parametro.ToLower() == "rai")
            {
                Btn_RAI_OnClick();
            }
            if (Parametro.ToLower() == "ebe")
            {
                Btn_EBE_OnClick();
            }
            if (Parametro.ToLower() == "icired")
            {
                Btn_ICIRED_OnClick();
            }
            if (Parametro.ToLower() == "rij")
            {
                Btn_RIJ_OnClick();
            }
        }

        /// <summary>
        /// Card renders at once; Report renders if already paid, or after a confirmed purchase that
        /// also marks it paid. Declining rebuilds the segmented control with Card as its selected
        /// value and draws nothing.
        /// </summary>
        async void SegmentedControl_ValueChanged(object sender, EventArgs e)
        {
            // IsBusy is cleared in finally, which can happen before the queued DrawInUI runs on
            // the main thread.
            IsBusy = true;

            try
            {
                // Not awaited, so the scroll to the top starts while the new tab is being built.
                viewContainer.ScrollToAsync(0, 0, false);
                // This local hides the field and reads the control that raised the event; a sender
                // of another type skips all rendering.
                var segmentedControl = sender as SegmentedControl;

                if (segmentedControl != null)
                {
                    RenderAditionalOptions();

                    IList<View> tabViews = null;

                    if (SEGMENTEDCONTROL_TAB_CARD_ID.Equals(segmentedControl.SelectedValue))
                    {
                        tabViews = await RenderCardTab();
                    }
                    else if (ViewModel.Report_Is_Paid)
                    {
                        tabViews = await RenderReportTab();
                    }
                    else
                    {
                        bool btnBuyPressed = await this.DisplayOkCancelDialog(
                                TextResources.BuyCompanyReport_Text,
                                String.Format(TextResources.BuyCompanyReport_Price_Text, ViewModel.Report_Info.Report_Price, ""),
                                TextResources.Buy_Btn, TextResources.DontBuy_Btn);
                        if (btnBuyPressed)
                        {
                            tabViews = await RenderReportTab();
                            // Marked paid only after the fetch returns; if RenderReportTab throws,
                            // the catch below runs and the flag stays false.
                            ViewModel.Report_Is_Paid = true;
                        }
                        else
                        {
                            AppendSegmentedControl();
                        }
                    }

                    if (tabViews != null)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            DrawInUI(tabViews);
                        });
                    }
                }
            }
            catch (Exception exception) { this.DisplayOkDialog(TextResources.Global_Error, exception.Message); }
            finally { IsBusy = false; }
        }


        /// <summary>
        /// Both navigation handlers build the target page's view model from the company's NIF.
        /// </summary>
        async void CompanyOptions_OnDemandResearchClicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new ResearchPage() { BindingContext = new ResearchViewModel(ViewModel.CompanyItem.NIF) });
        }

        async void CompanyOptions_OnAddToWalletClicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new WalletPage() { BindingContext = new WalletViewModel(ViewModel.CompanyItem.NIF) });
        }

        void CompanyOptions_OnCloseRequested(object sender, EventArgs e)
        {
            HideMenuAction?.Invoke();
        }


        #region Render

        void RenderTopOptions()
        {
            RenderSegmentedControl();
            RenderAditionalOptions();
        }

        void RenderAditionalOptions()
        {
            // Cleared first so labels added by AppendLabel do not pile up across tab changes.
            headerStack.Children.Clear();
            RenderCardReportOptionsAndBecomeAClientForMoreInfo();
        }

        void RenderSegmentedControl()
        {
            if (ViewModel.HasReport)
            {
                AppendSegmentedControl();
            }
        }

        void RenderLogInOrRegisterToSeeMoreInfo()
        {
            this.AppendLabel(
                        TextResources.RegisterToSeeMoreInfo,
                        () => { App.Current.GoToWelcome(); });
        }

        void RenderCardReportOptionsAndBecomeAClientForMoreInfo()
        {
            
            if (ViewModel.HasReport)
            {
                if (SEGMENTEDCONTROL_TAB_REPORT_ID.Equals(segmentedControl.SelectedValue))
                {
                }
            }
        }

        void AppendSegmentedControl()
        {
            // Builds a fresh two-option control each time and swaps it in as the wrapper's only
            // child; the handler is attached before Card is selected.
            segmentedControl = new SwapPageControl(
                new List<SegmentedControlOption>
                {
                    new SegmentedControlOption
                    {
                        Text = TextResources.Card,
                        TabId = SEGMENTEDCONTROL_TAB_CARD_ID
                    },
                    new SegmentedControlOption
                    {
                        Text = TextResources.Report,
                        TabId = SEGMENTEDCONTROL_TAB_REPORT_ID
                    }
                }
            );

            segmentedControl.ValueChanged += SegmentedControl_ValueChanged;
            segmentedControl.SelectedValue = SEGMENTEDCONTROL_TAB_CARD_ID;

            segmentedControlWrapper.Children.Clear();
            segmentedControlWrapper.Children.Add(segmentedControl);
        }


        /// <summary>
        /// Adds a centered, underlined label to headerStack; a single tap invokes action.
        /// </summary>
        void AppendLabel(string text, Action action)
        {
            var label = new UnderlinedLabel()
            {
                Text = text,
                TextColor = Palette.TextColor,
                HorizontalTextAlignment = TextAlignment.Center
            };

            label.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                NumberOfTapsRequired = 1,
                Command = new Command(() => { action.Invoke(); })
            });

            var stack = new StackLayout
            {
                Padding = new Thickness(5, 10, 5, 10),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Children = { label }
            };

            headerStack.Children.Add(stack);
        }

        /// <summary>
        /// Earlier views are hidden, not removed, so infoStack keeps every view drawn and only the
        /// latest batch is visible. Example: drawing 3 card groups and then 5 report blocks leaves
        /// 8 children, the first 3 hidden.
        /// </summary>
        void DrawInUI(IList<View> views)
        {
            foreach (var view in infoStack.Children)
            {
                view.IsVisible = false;
            }

            foreach (var view in views)
            {
                infoStack.Children.Add(view);
            }
        }


        /// <summary>
        /// One TitledInfoGroupControl is made per group with at least one element, so groups
        /// holding 4, 0 and 2 elements give two controls. It also hides the current views before
        /// returning.
        /// </summary>
        async Task<IList<View>> RenderCardTab()
        {
            var tabViews = new List<View>();

            foreach (TitledInfoGroup element in ViewModel.InfoElements)
            {
                if (element.InfoElements.Count > 0)
                {
                    var elementView = new TitledInfoGroupControl(element);
                    tabViews.Add(elementView);
                }
            }

            ClearTab();

            return tabViews;
        }

        void ClearTab()
        {
            foreach (var view in infoStack.Children)
            {
                view.IsVisible = false;
            }
        }

        /// <summary>
        /// Fetches the report, copies its four price-info objects onto the view model for the buy
        /// dialogs, hides the current views and builds one control per info element.
        /// </summary>
        async Task<IList<View>> RenderReportTab()
        {
            var reportInfo = await ViewModel.GetCompanyReportAsync();

            ViewModel.RAI_Info = reportInfo.RAI_Info;
            ViewModel.EBE_Info = reportInfo.EBE_Info;
            ViewModel.ICIRED_Info = reportInfo.ICIRED_Info;
            ViewModel.RIJ_Info = reportInfo.RIJ_Info;

            var tabViews = new List<View>();

            ClearTab();
             

            foreach (var element in reportInfo.InfoElements)
            {
                // An element the factory cannot turn into a control is dropped, so one failing
                // element does not stop the rest of the report from rendering.
                try
                {
                    var elementView = InfoElementFactory.GetInfoBlockControl(element, 0, 0);
                    tabViews.Add(elementView);
                }catch (Exception)
                {

                }
            }

            return tabViews;
        }
        #endregion
    }

    /// <summary>
    /// Closes the generic page base over CompanyViewModel, giving the partial page class a
    /// non-generic base type to derive from.
    /// </summary>
    public abstract class CompanyMasterPageXaml : ModelBoundContentPage<CompanyViewModel> { }

}

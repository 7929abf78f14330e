/*
 * Shows a person's name in capitals and their title. When the person carries a redirect, it also
 * shows an icon for the link kind and makes the whole view tappable. A tap marks the top page's
 * view model busy, then follows the link through Linker. If another redirect is already running
 * anywhere in the app, the tap goes no further. A static one-slot semaphore keeps to that single
 * running redirect.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Ixtania.XForms.Localization;
using Ixtania.XForms.Statics;
using Ixtania.XForms.Utils;
using Ixtania.XForms.Utils.Enum;
using Ixtania.XForms.ViewModels.Base;
using Ixtania.XForms.ViewModels.InfoBlocks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading;

namespace Ixtania.XForms.Controls.InfoBlocks
{
    public partial class LinkDisplayElement : ContentView
    {
        /// <summary>
        /// Static, so one semaphore is shared by every LinkDisplayElement: at most one Redirect
        /// started through Action runs at a time across all instances.
        /// </summary>
        static SemaphoreSlim SemaforIn = new SemaphoreSlim(1);
        PersonInfo personInfo;

        /// <summary>
        /// Passes through the flag of the PersonInfo given to the constructor.
        /// </summary>
        public bool fromAdmin {
            get {
                return personInfo.fromAdmin;
            }
        }

        public LinkDisplayElement(PersonInfo personInfo)
        {
            InitializeComponent();

            this.IsClippedToBounds = true;
            this.personInfo = personInfo;

            this.personName.Text = personInfo.Name.ToUpper();
            this.personTitle.Text = personInfo.Title;

            // Without a redirect, no icon is added and no tap handler is registered, so the
            // element only displays text.
            if (personInfo.Redireccion != null)
            {

                // Both ADM kinds get the user icon and both EMP kinds get the company icon, each
                // 28 by 28. Any other recognized kind leaves the icon container empty, but the
                // view stays tappable.
                switch (LinkRecognizer.Recognize(personInfo.Redireccion.LINT))
                {
                    case Utils.Enum.Link.TO_FICHA_ADM:
                        this.lintIconContainer.Children.Add(new Image
                        {
                            HeightRequest = 28,
                            WidthRequest = 28,
                            Source = ImageNames.USER_ICON,
                            VerticalOptions = LayoutOptions.CenterAndExpand,
                            HorizontalOptions = LayoutOptions.CenterAndExpand,
                        });
                        break;
                    case Utils.Enum.Link.TO_FICHA_EMP:
                        this.lintIconContainer.Children.Add(new Image
                        {
                            HeightRequest = 28,
                            WidthRequest = 28,
                            Source = ImageNames.COMPANY_ICON,
                            VerticalOptions = LayoutOptions.CenterAndExpand,
                            HorizontalOptions = LayoutOptions.CenterAndExpand,
                        });
                        break;
                    case Utils.Enum.Link.TO_INF_ADM:
                        this.lintIconContainer.Children.Add(new Image
                        {
                            HeightRequest = 28,
                            WidthRequest = 28,
                            Source = ImageNames.USER_ICON,
                            VerticalOptions = LayoutOptions.CenterAndExpand,
                            HorizontalOptions = LayoutOptions.CenterAndExpand,
                        });
                        break;
                    case Utils.Enum.Link.TO_INF_EMP:
                        this.lintIconContainer.Children.Add(new Image
                        {
                            HeightRequest = 28,
                            WidthRequest = 28,
                            Source = ImageNames.COMPANY_ICON,
                            VerticalOptions = LayoutOptions.CenterAndExpand,
                            HorizontalOptions = LayoutOptions.CenterAndExpand,
                        });
                        break;
                    default: break;
                }

                this.GestureRecognizers.Add(new TapGestureRecognizer
                {
                    NumberOfTapsRequired = 1,
                    Command = new Command(async () =>
                    {

                        await Action();
                    })
                });
            }
        }

		async Task Action()
		{
			// The top page's BindingContext must be a BaseViewModel, or this cast throws. IsBusy
			// is set before the semaphore check.
			BaseViewModel currentActivePageModel = (BaseViewModel)App.Current.Navigation.NavigationStack.LastOrDefault().BindingContext;
			currentActivePageModel.IsBusy = true;

            // Wait(0) does not block: it takes the free slot and returns true, or returns false at
            // once and this tap is dropped.
            if (SemaforIn.Wait(0))
            {
                try
                {
                    await Redirect();
                }
                finally
                {
                    // Released and unmarked even when Redirect throws, and only by the tap that
                    // ran the redirect, so a dropped tap leaves the running one busy.
                    SemaforIn.Release();
                    currentActivePageModel.IsBusy = false;
                }
            }
		}

        /// <summary>
        /// Called directly, this skips the semaphore and the busy flag. It recognizes the link kind
        /// from LINT again and hands that kind and the redirect data to Linker.
        /// </summary>
        public async Task Redirect()
        {
            await Linker.FollowLink(LinkRecognizer.Recognize(personInfo.Redireccion.LINT), personInfo.Redireccion);
        }

    }
}

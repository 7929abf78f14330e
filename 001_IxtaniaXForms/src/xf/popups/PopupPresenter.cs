using System.Linq;
using Xamarin.Forms;

namespace xf.popups
{
    /// <summary>
    /// The receiving side of the DisplayPopup message: shows each popup on a modal page over the
    /// app, and finishes the popup's task when it closes.
    /// </summary>
    public static class PopupPresenter
    {
        public static void Register(object subscriber)
        {
            MessagingCenter.Subscribe<Page, PopupArguments>(subscriber, Messages.DisplayPopupMessage, (page, args) => Show(args));
        }

        private static async void Show(PopupArguments args)
        {
            var navigation = Application.Current.MainPage.Navigation;
            var host = new ContentPage
            {
                BackgroundColor = Color.FromRgba(0, 0, 0, 0.4),
                Content = new ContentView { Content = args.Popup, VerticalOptions = LayoutOptions.Center }
            };
            args.Popup.CloseRequest += async (s, e) =>
            {
                if (navigation.ModalStack.LastOrDefault() == host)
                {
                    await navigation.PopModalAsync(false);
                }
                args.SetResult(true);
            };
            await navigation.PushModalAsync(host, false);
        }
    }
}

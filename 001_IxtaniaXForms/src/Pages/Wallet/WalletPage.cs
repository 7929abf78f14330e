/*
 * Shows the view model's Options as a stack of WalletOption views and rebuilds it when the binding
 * context changes or when the model reports an Options change. The PropertyChanged subscription
 * follows whichever model is bound. The Guardar toolbar item asks the model to add to the wallet
 * and confirms on success.
 */
using System;

using Ixtania.XForms.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ixtania.XForms.Wallet;
using Ixtania.XForms.Localization;
using System.Linq;
namespace Ixtania.XForms.Pages.Wallet
{
    public abstract class WalletPageXaml : ModelBoundContentPage<WalletViewModel>
    {
    }

    public partial class WalletPage : WalletPageXaml
    {
        /// <summary>
        /// Holds the model this page last subscribed to, so its handler can be detached when a
        /// different model is bound.
        /// </summary>
        WalletViewModel currentModel;

        public WalletPage ()
        {
            InitializeComponent ();

            ToolbarItems.Add (new ToolbarItem ("Guardar", null, () => SaveEventHandler ()));


            BindingContextChanged += WalletPage_BindingContextChanged;
       
        }

        void WalletPage_BindingContextChanged (object sender, EventArgs e)
        {
            // The old model is unsubscribed before the new one is hooked, so a replaced model no
            // longer triggers rebuilds.
            if (currentModel != null && currentModel != ((WalletPage)sender).ViewModel) {
                currentModel.PropertyChanged -= BindingContext_PropertyChanged;
            }

            if (ViewModel != null) {

                UpdateOptions ();

                ViewModel.PropertyChanged += BindingContext_PropertyChanged;
                currentModel = ViewModel;
            }
        }

        void BindingContext_PropertyChanged (object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only an "Options" notification rebuilds the stack; every other property name is
            // ignored.
            if (e.PropertyName == "Options") {
                UpdateOptions ();
            }
        }

        void UpdateOptions ()
        {
            WalletOptionsStack.Children.Clear ();

            // Each item becomes the BindingContext of a new WalletOption. A null Options falls
            // back to an empty array, so three items give three children and null leaves the stack
            // empty after Clear.
            foreach (WalletOption option in ViewModel.Options?.Select((x) => new WalletOption {
                BindingContext = x
            }) ?? new WalletOption[0]) {
                WalletOptionsStack.Children.Add (option);
            }
        }

        async void SaveEventHandler ()
        {
            if (await ViewModel.AddToWallet ()) {
                xf.popups.PageExtension.DisplayOkDialog (this, "", TextResources.Wallet_Added);
            }
        }
    }
}

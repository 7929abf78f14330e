/*
 * Checks the options that the toolbar's "Menú" item opens on a company's card; which options
 * appear depends on who logs in. OpenCard brings each test to the same card: it logs in, searches
 * "calle uría", waits for two results and taps the second one. The tests then work the slide
 * menu's buttons, keep a level in the wallet and send a research request with a phone number taken
 * from the emulator's contacts.
 */
using System.Linq;
using Ixtania.XForms.Controls;
using Ixtania.XForms.Pages.Company;
using Ixtania.XForms.Pages.Research;
using Ixtania.XForms.Pages.Wallet;
using Ixtania.XForms.Wallet;
using Xamarin.Forms;
using Xunit;

namespace Ixtania.Tests.Jobs
{
    public class OptionsTests
    {
        private static void OpenCard(User user, string email)
        {
            user.LogIn(email);
            user.OpenResult("calle uría", 2, 1);
            user.Until(() => user.Page is CompanyMasterPage, "the card");
        }

        [Fact]
        public void ThePlusItemOpensTheOptionsThatTheUserHasTheRightTo()
        {
            using var phone = new Phone();
            phone.Run(async user =>
            {
                OpenCard(user, "eva@example.com");
                user.TapToolbar("Menú");
                user.Find<Label>("addToWalletButton");
                // A hidden button is read with FindByName on the slide menu, because Find skips
                // invisible elements and would only time out.
                Assert.False(user.OnMain(() => ((CompanyMasterPage)user.Page).SlideMenu.FindByName<Label>("demandResearchButton").IsVisible));
                user.Tap("closeButton");
                user.Until(() => !((CompanyMasterPage)user.Page).SlideMenu.IsVisible, "the menu hidden");
            });
            // A second Phone has its own server and data folder, so luis logs in to a fresh app.
            // His card has no toolbar items at all, not even "Menú".
            using var otherPhone = new Phone();
            otherPhone.Run(async user =>
            {
                OpenCard(user, "luis@example.com");
                Assert.Empty(user.OnMain(() => user.Page.ToolbarItems));
            });
        }

        [Fact]
        public void TheWalletKeepsTheLevelChosenForTheCompany()
        {
            using var phone = new Phone();
            phone.Run(async user =>
            {
                OpenCard(user, "ana@example.com");
                user.TapToolbar("Menú");
                user.Tap("addToWalletButton");
                var level = user.Find<WalletOption>(x => (string)x.Content == "Bajo Financiero", "the levels");
                user.OnMain(() => level.IsChecked = true);
                user.TapToolbar("Guardar");
                user.Find<Label>(x => x.Text == "Se ha agregado el contacto", "the confirmation");
                user.Tap("OkButton");
                // Going back to the card and opening the wallet again shows whether the saved
                // level is still checked.
                user.Back();
                user.Until(() => user.Page is CompanyMasterPage, "the card");

                user.TapToolbar("Menú");
                user.Tap("addToWalletButton");
                Assert.True(user.Find<WalletOption>(x => (string)x.Content == "Bajo Financiero", "the levels again").IsChecked);
            });
        }

        [Fact]
        public void AResearchRequestWithAPhoneFromTheContactsIsSent()
        {
            using var phone = new Phone();
            phone.Run(async user =>
            {
                // The contact is added and set as the next pick before the app starts, so the
                // picker that the telephone field opens returns it.
                Android.Emulator.ContactToPick = Android.Emulator.Contacts.Add("Pedro Gil", new[] { ("+34 600 111 222", Android.Provider.PhoneDataKind.Mobile) });
                OpenCard(user, "ana@example.com");
                user.TapToolbar("Menú");
                user.Tap("demandResearchButton");
                user.Type("nombreEntry", "Solvencia de la empresa");
                var telephone = user.Find<EntryWithButton>("telephoneEntry");
                // The picker button is the single ImageButton in the EntryWithButton's StackLayout
                // content; Single throws if there is none or more than one.
                user.Tap(user.OnMain(() => ((StackLayout)telephone.Content).Children.OfType<ImageButton>().Single()));
                // "+34 600 111 222" is expected to arrive as "34600111222", with the plus sign and
                // the spaces dropped and the digits kept in order.
                user.Until(() => telephone.Text == "34600111222", "the picked phone");

                user.Tap("BtnDemandResearch");
                user.Find<Label>(x => x.Text?.StartsWith("Se ha mandado la solicitud") == true, "the confirmation");
                Assert.Contains("Solicitud nº 1 registrada", user.Toasts);
                user.Tap("OkButton");
                user.Until(() => user.Page is CompanyMasterPage, "the card");
            });
        }
    }
}

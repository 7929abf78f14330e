/*
 * Drives the administrator side of the app from login onward. The tests cover whether the
 * administrators tab appears for each account, searching and paging administrators with a search
 * history, following a link from an administrator's card to a company's card, and asking for a
 * priced administrator report. Each test uses a fresh Phone and waits for visible state through
 * Until or Find, passing a description of what it waits for.
 */
using System.Linq;
using Ixtania.XForms.Controls;
using Ixtania.XForms.Controls.InfoBlocks;
using Ixtania.XForms.Pages.Admin;
using Ixtania.XForms.Pages.Browser;
using Ixtania.XForms.Pages.Company;
using Ixtania.XForms.ViewModels.Browser;
using Xamarin.Forms;
using Xunit;

namespace Ixtania.Tests.Jobs
{
    public class AdministratorTests
    {
        /// <summary>
        /// Switches to the administrators tab before searching, so the Results list returned
        /// afterwards belongs to that tab's search.
        /// </summary>
        private static ListView SearchAdministrators(User user, string text)
        {
            user.SelectTab("ADMINISTRADOR");
            user.Search(text);
            return user.Results;
        }

        [Fact]
        public void TheAdministratorsTabIsThereOnlyWithItsRight()
        {
            using var phone = new Phone();
            phone.Run(async user =>
            {
                user.LogIn("ana@example.com");
                var tabs = user.Find<TabbedPage>(x => true, "the tabs");
                // The first account's tabbed page must include the administrators browse page
                // among its children.
                Assert.Contains(user.OnMain(() => tabs.Children.ToList()), x => x is AdministratorBrowsePage);
            });
            // The second account gets its own Phone instead of logging in again on the first one,
            // and its tabs must lack that page.
            using var otherPhone = new Phone();
            otherPhone.Run(async user =>
            {
                user.LogIn("luis@example.com");
                var tabs = user.Find<TabbedPage>(x => true, "the tabs");
                Assert.DoesNotContain(user.OnMain(() => tabs.Children.ToList()), x => x is AdministratorBrowsePage);
            });
        }

        [Fact]
        public void SearchingAdministratorsShowsTheMatchesPagesAndKeepsTheHistory()
        {
            using var phone = new Phone();
            phone.Run(async user =>
            {
                user.LogIn("ana@example.com");
                user.SelectTab("ADMINISTRADOR");
                // After two searches the list must hold only the row matching both texts, with the
                // first text highlighted in blue capitals. The history checked below keeps only
                // the first text.
                user.SearchTwice("juan", "garcia");
                var results = user.Results;
                user.Until(() => user.Rows<AdministratorBrowseResultViewModel>(results).Select(x => x.Name).SequenceEqual(new[] { "GARCIA LOPEZ, JUAN" }), "the match");
                Assert.Contains(user.Rows<AdministratorBrowseResultViewModel>(results)[0].FormattedName.Spans, x => x.Text == "JUAN" && x.ForegroundColor == Color.Blue);

                // Cancel must empty the results and focus the bar, which brings up the history
                // list found by name.
                user.Tap("Cancelar");
                var bar = user.Find<SearchBar>(x => true, "the bar");
                user.Until(() => bar.IsFocused && user.Rows<object>(results).Length == 0, "the history");
                Assert.Equal(new[] { "juan" }, user.Rows<string>(user.Find<ListView>("SearchHistory")));

                user.Search("norvanta");
                // The first page holds five rows; scrolling to the last row must load one more,
                // for six in all.
                user.Until(() => user.Rows<object>(results).Length == 5, "the first page");
                user.OnMain(() => results.ScrollTo(user.Rows<object>(results).Last(), ScrollToPosition.End, false));
                user.Until(() => user.Rows<object>(results).Length == 6, "the second page");

                user.Search("zzz");
                // A search with no match shows the empty-result label in place of rows.
                user.Find<Label>(x => x.Text?.Contains("NO SE HA ENCONTRADO NINGUN RESULTADO") == true, "the empty message");
            });
        }

        [Fact]
        public void TheAdministratorsCardLinksToTheCompanies()
        {
            using var phone = new Phone();
            phone.Run(async user =>
            {
                user.LogIn("ana@example.com");
                user.SelectTab("ADMINISTRADOR");
                user.OpenResult("maria", 1, 0);
                user.Until(() => user.Page is AdminPage, "the card");
                user.Find<Label>(x => x.Text == "Administradora solidaria desde 2016", "the positions");

                // Tapping a linked company on the administrator's card must open that company's
                // card, recognized by its title.
                user.Tap(user.Find<LinkDisplayElement>(x => x.FindByName<Label>("personName").Text == "NORVANTA SOCIEDAD LIMITADA", "the company"));
                user.Until(() => user.Page is CompanyMasterPage page && page.Title == "NORVANTA SOCIEDAD LIMITADA", "the company's card");
            });
        }

        [Fact]
        public void APricedAdministratorReportAsksFirst()
        {
            using var phone = new Phone();
            phone.Run(async user =>
            {
                user.LogIn("luis@example.com");
                user.OpenResult("calle uría", 2, 1);
                user.Tap(user.Find<LinkDisplayElement>(x => x.FindByName<Label>("personName").Text == "GARCIA LOPEZ, JUAN", "the administrator"));
                user.Until(() => user.Page is AdminPage, "the administrator's card");

                // For this account a price dialog comes before the report. Cancel returns to the
                // card with its data still on screen.
                user.TapTab("ReportId");
                user.Find<Label>(x => x.Text == "(3 euros)", "the price");
                user.Tap("CancelButton");
                user.Until(() => user.Page is AdminPage, "the card again");
                Assert.Contains("Datos del administrador", user.Screen);

                user.TapTab("ReportId");
                // OK shows the report in place of the administrator's data.
                user.Tap("OkButton");
                user.Find<Label>(x => x.Text == "Empresas vinculadas", "the report");
                Assert.DoesNotContain("Datos del administrador", user.Screen);

                // The report shows on an AdminPage, so this page is remembered and the wait below
                // only accepts a newly opened AdminPage.
                var report = user.Page;
                user.Back();
                user.Tap(user.Find<LinkDisplayElement>(x => x.FindByName<Label>("personName").Text == "GARCIA LOPEZ, JUAN", "the administrator again"));
                user.Until(() => user.Page is AdminPage && user.Page != report, "the card again");
                user.Settle();
                // With the service lost, asking for the report must end in the error dialog that
                // CloseErrorDialog closes.
                user.LoseTheService();
                user.TapTab("ReportId");
                user.CloseErrorDialog();
            });
        }
    }
}

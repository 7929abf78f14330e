/*
 * Walks through the company side of the app as a logged-in user. It covers narrowing and paging
 * search results, the search history shown on screen and stored in preferences, and the company
 * card with its contact rows, alerts and legend popup. It also covers links from cards to other
 * cards, and reports that ask for a price first or open at once. Each test uses a fresh Phone and
 * paces its steps by waiting for visible state with Until and Find rather than asserting right
 * after a tap.
 */
using System.Linq;
using Ixtania.XForms.Controls;
using Ixtania.XForms.Controls.InfoBlocks;
using Ixtania.XForms.Data.Interfaces.Platform;
using Ixtania.XForms.Pages.Admin;
using Ixtania.XForms.Pages.Company;
using Ixtania.XForms.Popups;
using Ixtania.XForms.ViewModels.Browser;
using Ixtania.XForms.ViewModels.InfoBlocks;
using Xamarin.Forms;
using Xunit;

namespace Ixtania.Tests.Jobs
{
    public class CompanyTests
    {
        [Fact]
        public void TheProvinceAndTypeFiltersNarrowTheSearchAndCancelClearsIt()
        {
            using var phone = new Phone();
            phone.Run(async user =>
            {
                user.LogIn("ana@example.com");
                user.Search("norvanta");
                var results = user.Results;
                // Five rows are the first page for this search text, and the first one highlights
                // the typed word in blue.
                user.Until(() => user.Rows<object>(results).Length == 5, "the first page");
                var first = user.Rows<CompanyBrowserResultViewModel>(results)[0];
                Assert.Contains(first.FormattedName.Spans, x => x.Text == "NORVANTA" && x.ForegroundColor == Color.Blue);

                var provinces = user.Find<CustomPickerWithDefaultElement>("ProvincesPicker");
                // The native-facing Picker is reached through the custom element's logical
                // children. Choosing index 3 must leave only the Bizkaia row.
                var picker = user.OnMain(() => ((IElementController)provinces).LogicalChildren.OfType<Picker>().Single());
                user.OnMain(() => picker.SelectedIndex = 3);
                user.Until(() => user.Rows<CompanyBrowserResultViewModel>(results).Select(x => x.Provincia).SequenceEqual(new[] { "Bizkaia" }), "the companies of Bizkaia");
                var bar = user.Find<SearchBar>(x => true, "the bar");
                // Changing the search text and back must keep the chosen province on the view
                // model, so the province filter outlives a text change.
                user.OnMain(() => bar.Text = "norvanta n");
                user.OnMain(() => bar.Text = "norvanta");
                user.Settle();
                Assert.Equal("Bizkaia", user.OnMain(() => ((CompanyBrowseViewModel)user.Page.BindingContext).SelectedProvince?.Literal));

                // Adding the SELFEMPLOYED type filter on top of the province leaves no rows, and
                // the empty-result label must show.
                user.TapTab("SELFEMPLOYED");
                user.Until(() => user.Rows<object>(results).Length == 0, "no result");
                user.Find<Label>(x => x.Text?.Contains("NO SE HA ENCONTRADO NINGUN RESULTADO") == true, "the empty message");

                // Cancel must clear the rows and the bar text, and reset both the province and the
                // company type to null.
                user.Tap("Cancelar");
                user.Until(() => user.Rows<object>(results).Length == 0 && bar.Text == "", "the search cleared");
                Assert.Null(user.OnMain(() => ((CompanyBrowseViewModel)user.Page.BindingContext).SelectedProvince));
                Assert.Null(user.OnMain(() => ((CompanyBrowseViewModel)user.Page.BindingContext).SelectedCompanyType));
            });
        }

        [Fact]
        public void ScrollingToTheLastResultLoadsTheNextPage()
        {
            using var phone = new Phone();
            phone.Run(async user =>
            {
                user.LogIn("luis@example.com");
                var bar = user.Find<SearchBar>(x => true, "the bar");
                user.OnMain(() => bar.Focus());
                // Pressing search with nothing typed lists every company, including ones named
                // like people; the wait ends once such a row appears.
                user.OnMain(() => ((ISearchBarController)bar).OnSearchButtonPressed());
                var results = user.Results;
                user.Until(() => user.Rows<CompanyBrowserResultViewModel>(results).Any(x => x.Name == "LOPEZ MARTIN, PEDRO"), "every company");
                user.Search("norvanta");
                // Five rows containing the search text make the first page; scrolling to the last
                // row must bring the whole list to seven, so the next page adds two.
                user.Until(() => user.Rows<CompanyBrowserResultViewModel>(results).Count(x => x.Name.Contains("NORVANTA")) == 5, "the first page");
                user.OnMain(() => results.ScrollTo(user.Rows<object>(results).Last(), ScrollToPosition.End, false));
                user.Until(() => user.Rows<object>(results).Length == 7, "the second page");
            });
        }

        [Fact]
        public void EachSearchIsRememberedAndCanBeSearchedAgainOrDeleted()
        {
            using var phone = new Phone();
            phone.Run(async user =>
            {
                user.LogIn("ana@example.com");
                // Only the first of the two texts is kept in history, both on screen and in
                // preferences under the Location.SearchHistory key.
                user.SearchTwice("ventures", "norvanta");
                var results = user.Results;
                user.Until(() => user.Rows<object>(results).Length == 1, "the result");
                user.Tap("Cancelar");
                user.Until(() => user.Rows<object>(results).Length == 0, "the search cleared");
                var history = user.Find<ListView>("SearchHistory");
                Assert.Equal(new[] { "ventures" }, user.Rows<string>(history));
                Assert.Equal(new[] { "ventures" }, user.OnMain(() => DependencyService.Get<IPreferencesService>().GetKey<string[]>("Location.SearchHistory")));

                user.Settle();
                // Selecting a history entry runs that search again, and the only result is the
                // company it matches.
                user.OnMain(() => history.SelectedItem = "ventures");
                user.Until(() => user.Rows<CompanyBrowserResultViewModel>(results).SingleOrDefault()?.Name == "NORVANTA VENTURES SL", "the search again");

                user.Tap("Cancelar");
                // The first history row's first context action deletes the entry, which must empty
                // both the list and the stored key.
                user.OnMain(() => ((IMenuItemController)history.TemplatedItems[0].ContextActions[0]).Activate());
                user.Until(() => user.Rows<string>(history).Length == 0, "the entry deleted");
                Assert.Empty(user.OnMain(() => DependencyService.Get<IPreferencesService>().GetKey<string[]>("Location.SearchHistory")));
            });
        }

        [Fact]
        public void TheCardShowsTheCompanyAndItsRowsOpenTheirUris()
        {
            using var phone = new Phone();
            phone.Run(async user =>
            {
                user.LogIn("ana@example.com");
                user.OpenResult("calle uría", 2, 1);
                user.Until(() => user.Page is CompanyMasterPage, "the card");
                Assert.Equal("NORVANTA SOCIEDAD LIMITADA", user.OnMain(() => user.Page.Title));
                var screen = user.Screen;
                // Texts from several blocks must appear in the screen text, among them a euro
                // amount in angle brackets and a yearly sales figure formatted with a thousands
                // point.
                foreach (var text in new[] { "Datos de contacto", "GARCIA LOPEZ, JUAN", "<3.006 €>", "Solvencia", "Evolución de ventas", "en 2021: 1.480.000 €" })
                {
                    Assert.Contains(text, screen);
                }

                // Tapping the phone row and then the address row must start one intent each, in
                // tap order: a tel: URI and a maps URI with the destination coordinates.
                user.Tap(user.Find<BlockTextWithActionImageControl<PhoneInfo>>(x => true, "the phone"));
                user.Tap(user.Find<BlockTextWithActionImageControl<AddressInfo>>(x => true, "the address"));
                Assert.Equal(new[] { "tel:985000001", "http://maps.google.com/maps?daddr=43.3619,-5.8494" },
                    Android.Emulator.StartedIntents.Select(x => x.Data.ToString()));
            });
        }

        [Fact]
        public void TheCardsHelpAndHeaderValuesShowInAlertsAndTheLegendInAPopup()
        {
            using var phone = new Phone();
            phone.Run(async user =>
            {
                // CloseAlert waits for exactly one dialog, checks its title, its message and Ok as
                // its negative button, clicks that button and expects no dialog left.
                void CloseAlert(string title, string message)
                {
                    user.Until(() => Android.Emulator.Dialogs.Count == 1, "the alert " + title);
                    var alert = user.OnMain(() => Android.Emulator.Dialogs[0]);
                    Assert.Equal((title, message, "Ok"), (alert.Title, alert.Message, alert.NegativeText));
                    user.OnMain(() => alert.Click(false));
                    Assert.Empty(Android.Emulator.Dialogs);
                }
                // Header finds a tappable grid, meaning one with a gesture recognizer, that holds
                // a label with the given text.
                Grid Header(string literal) => user.Find<Grid>(x => x.GestureRecognizers.Count > 0 && x.Children.OfType<Label>().Any(l => l.Text == literal), literal);

                user.LogIn("ana@example.com");
                user.OpenResult("calle uría", 2, 1);
                var help = user.Find<StackLayout>(x => x.GestureRecognizers.Count > 0 && x.Children.OfType<Label>().Any(l => l.Text.StartsWith("Ayuda.")), "the help link");
                user.Tap(help);
                // The help alert's title is the help label's own text, and its message names the
                // data source.
                CloseAlert(user.OnMain(() => help.Children.OfType<Label>().Single().Text), "Datos del Registro Mercantil");

                // This value is shown inline on the card, while the Solvencia header shows company
                // and sector values in an alert.
                user.Find<Label>(x => x.Text == "Último ejercicio: 2022", "the value shown inline");
                user.Tap(Header("Solvencia"));
                CloseAlert("Solvencia", "- Empresa: 3 \n \n- Media del sector: 2");

                // The legend opens as a ViewDialog popup rather than an alert, and its Ok button
                // returns to the card.
                user.Tap(Header("Leyenda"));
                user.Find<ViewDialog>(x => true, "the legend");
                Assert.Contains("Ventas al alza", user.Screen);
                Assert.Contains("meses 48 Para este plan", user.Screen);
                user.Tap(user.Find<Button>(x => x.Text == "Ok", "its button"));
                user.Until(() => user.Page is CompanyMasterPage, "the card again");
            });
        }

        [Fact]
        public void ARowThatIsNoUriShowsWhyInAToast()
        {
            using var phone = new Phone();
            phone.Run(async user =>
            {
                user.LogIn("ana@example.com");
                user.OpenResult("estudialia", 1, 0);
                user.Tap(user.Find<BlockTextWithActionImageControl<UrlInfo>>(x => true, "the web"));
                // A web value that is not a valid URI shows one toast quoting the value and saying
                // it is not a valid address.
                Assert.Equal(new[] { "'http://www.estudialia example' no es una direccion valida." }, user.Toasts);
            });
        }

        [Fact]
        public void LinksOnCardsOpenTheAdministratorsAndTheCompaniesCards()
        {
            using var phone = new Phone();
            phone.Run(async user =>
            {
                user.LogIn("ana@example.com");
                user.OpenResult("calle uría", 2, 1);
                user.Tap(user.Find<LinkDisplayElement>(x => x.FindByName<Label>("personName").Text == "FERNANDEZ RUIZ, MARIA", "the administrator"));
                user.Until(() => user.Page is AdminPage, "the administrator's card");

                // From the administrator's card a linked company opens that company's card, so
                // links work in both directions.
                user.Tap(user.Find<LinkDisplayElement>(x => x.FindByName<Label>("personName").Text == "NORVANTA VENTURES SL", "the company"));
                user.Until(() => user.Page is CompanyMasterPage page && page.Title == "NORVANTA VENTURES SL", "the company's card");
            });
        }

        [Fact]
        public void APricedReportAsksFirstAndCancelKeepsTheCard()
        {
            using var phone = new Phone();
            phone.Run(async user =>
            {
                user.LogIn("luis@example.com");
                user.OpenResult("calle uría", 2, 1);
                user.Until(() => user.Page is CompanyMasterPage, "the card");

                // For this company the report first asks with a price; Cancel keeps the card's
                // contact data on screen, and OK replaces it with the report.
                user.TapTab("ReportId");
                user.Find<Label>(x => x.Text == "(6 euros)", "the price");
                user.Tap("CancelButton");
                user.Until(() => user.Page is CompanyMasterPage, "the card again");
                Assert.Contains("Datos de contacto", user.Screen);

                user.TapTab("ReportId");
                user.Tap("OkButton");
                user.Find<Label>(x => x.Text == "Informe de NORVANTA SOCIEDAD LIMITADA", "the report");
                Assert.DoesNotContain("Datos de contacto", user.Screen);

                // Inside the report the RAI icon is an offer with its own price dialog, and OK
                // opens the RAI section.
                user.Tap(user.Find<IconControl>(x => x.Info.Parametro == "rai", "the RAI offer"));
                user.Find<Label>(x => x.Text == "(4 euros)", "the RAI price");
                user.Tap("OkButton");
                user.Find<Label>(x => x.Text == "Incidencias registradas", "the RAI section");
            });
        }

        [Fact]
        public void AFreeReportShowsAtOnce()
        {
            using var phone = new Phone();
            phone.Run(async user =>
            {
                user.LogIn("luis@example.com");
                user.OpenResult("ventures", 1, 0);
                user.TapTab("ReportId");
                user.Find<Label>(x => x.Text == "Informe de NORVANTA VENTURES SL", "the report");
                // A free report must open without any modal page, so the modal stack stays empty.
                Assert.Empty(user.OnMain(() => user.Application.MainPage.Navigation.ModalStack));
            });
        }
    }
}

/*
 * Calls the app's data services directly, without its screens, against the Phone's web service,
 * and checks what they return and what they keep in the preferences. Each body calls Start, then
 * takes a service from DependencyService inside OnMain, so the service comes from the app that run
 * started, on its main thread. The registration test runs two bodies on one Phone. Both runs share
 * the data folder and the server, so the second run finds the session and the account the first
 * one left.
 */
using System.Linq;
using Ixtania.XForms.Data.Exceptions;
using Ixtania.XForms.Data.Interfaces.Browser.Company;
using Ixtania.XForms.Data.Interfaces.Countries;
using Ixtania.XForms.Data.Interfaces.Decoder;
using Ixtania.XForms.Data.Interfaces.GenericValueStructure;
using Ixtania.XForms.Data.Interfaces.Platform;
using Ixtania.XForms.Data.Interfaces.Register;
using Ixtania.XForms.Data.Interfaces.User;
using Ixtania.XForms.Data.Interfaces.User.Model;
using Ixtania.XForms.Pages.Browser;
using Xamarin.Forms;
using Xunit;

namespace Ixtania.Tests.Jobs
{
    public class DataCallTests
    {
        [Fact]
        public void ARegisteredUserHasASessionAndCanLogInLater()
        {
            using var phone = new Phone();
            phone.Run(async user =>
            {
                user.Start();
                var register = user.OnMain(() => DependencyService.Get<IRegisterService>());
                var rosa = new RegisterModel { Nombre = "Rosa", Apellido = "Vidal", Email = "rosa@example.com", Password = "Rosa2026" };
                // The first sign-in is expected to succeed and to store a session whose
                // COD_USUARIO is the e-mail just registered.
                Assert.True(await register.SignInAsync(rosa));
                Assert.Equal("rosa@example.com", user.OnMain(() => DependencyService.Get<IPreferencesService>().GetKey<SessionDataModel>("Login.preferences")).COD_USUARIO);
                // The same model sent a second time is expected to fail with
                // ResponseErrorException, so the server refuses an address it already holds.
                await Assert.ThrowsAsync<ResponseErrorException>(() => register.SignInAsync(rosa));
            });
            phone.Run(async user =>
            {
                user.Start();
                // Only Start, with no log-in: the browser can appear only through the session the
                // first run stored under "Login.preferences".
                user.Until(() => user.Page is CompanyBrowsePage, "the browser with the stored session");
                user.OpenMenu();
                // Logging out first forces the log-in through the form, so the server must accept
                // the password given at registration.
                user.Tap("Salir");
                user.Tap("LoginFBButton");
                user.Type("userNameEntry", "rosa@example.com");
                user.Type("passwordEntry", "Rosa2026");
                user.Tap("LoginButton");
                user.Until(() => user.Page is CompanyBrowsePage, "the browser");
            });
        }

        [Fact]
        public void CountriesAreKeptAndLiteralsRead()
        {
            using var phone = new Phone();
            phone.Run(async user =>
            {
                user.Start();
                var countries = await user.OnMain(() => DependencyService.Get<ICountriesService>()).GetAllAsync();
                Assert.Equal(new[] { "España", "Portugal" }, countries.Select(x => x.Literal));
                // GetAllAsync is expected to leave the list stored under the key "Countrie", spelt
                // as it stands.
                Assert.True(user.OnMain(() => DependencyService.Get<IPreferencesService>().ContainsKey("Countrie")));

                var literals = await user.OnMain(() => DependencyService.Get<IDecoderService>()).GetLiterals();
                Assert.Equal(new[] { "Marca", "Denominación anterior" }, literals.Literales.Select(x => x.literal));
            });
        }

        [Fact]
        public void AnActionOnTheUsersDataIsAppliedByTheServer()
        {
            using var phone = new Phone();
            phone.Run(async user =>
            {
                user.LogIn("ana@example.com");
                var users = user.OnMain(() => DependencyService.Get<IUserService>());
                var action = new ActionData { Action = "modifica" };
                // The action carries its changes as CODE/VALOR pairs; here TELEFONO is set to a
                // new number.
                action.Params.Add(new ActionParam { CODE = "TELEFONO", VALOR = "699000111" });
                Assert.True(await users.EditUserData(action));
                // The number is read back with GetUserData rather than taken from the action, so
                // this holds only if the server applied the change.
                Assert.Equal("699000111", (await users.GetUserData()).Datos.Telefono);
            });
        }

        [Fact]
        public void LookingForTwinsGivesItsList()
        {
            using var phone = new Phone();
            phone.Run(async user =>
            {
                user.Start();
                var twins = await user.OnMain(() => DependencyService.Get<ILookingForTwinsService>()).SearchAsync("norvanta");
                // A lower-case query still gives five companies, and the first one's name comes
                // back in upper case.
                Assert.Equal(5, twins.Dato_Listado.Empresas.Count());
                Assert.Equal("NORVANTA", twins.Dato_Listado.Empresas.First().Nombre);
            });
        }
    }
}

/*
 * Edits the user's profile and password through the screens and checks what the server keeps.
 * OpenProfile opens the profile from the side menu and waits for a UserPage that differs from the
 * page shown before. Calling it again after a save therefore gives a freshly loaded profile, not
 * the one already open. The validation test relies on Toasts holding every toast of the run, so
 * each new message is read at the count just reached. Each password test ends with a log-in that
 * reaches the browser only with the new password.
 */
using Ixtania.XForms.Pages.Browser;
using Ixtania.XForms.Pages.Login;
using Ixtania.XForms.Pages.UserProfile;
using Ixtania.XForms.Popups;
using Xamarin.Forms;
using Xunit;

namespace Ixtania.Tests.Jobs
{
    public class ProfileTests
    {
        private static UserPage OpenProfile(User user)
        {
            var shown = user.Page;
            user.OpenMenu();
            user.Tap("Perfil");
            // Comparing with the page shown before makes a second call wait for a new profile even
            // while a profile is already on screen.
            user.Until(() => user.Page is UserPage && user.Page != shown, "the profile");
            return (UserPage)user.Page;
        }

        [Fact]
        public void TheProfileSavesItsChangesOnTheServer()
        {
            using var phone = new Phone();
            phone.Run(async user =>
            {
                user.LogIn("ana@example.com");
                OpenProfile(user);
                Assert.Equal("Ana Pérez", user.Find<Entry>("nombreEntry").Text);
                user.Type("nombreEntry", "Ana Pérez Gil");
                user.Type("telephoneEntry", "611222333");
                user.Tap("BtnSave");
                user.Until(() => user.Toasts.Length > 0, "the answer");
                Assert.Equal(new[] { "Datos guardados" }, user.Toasts);

                var profile = OpenProfile(user);
                // Read through the newly opened page, whose fields are filled from the server's
                // answer rather than from the edited page.
                Assert.Equal("611222333", user.OnMain(() => profile.FindByName<Entry>("telephoneEntry").Text));
                Assert.Equal("Ana Pérez Gil", user.OnMain(() => profile.FindByName<Entry>("nombreEntry").Text));
            });
        }

        [Fact]
        public void AnEmptyOrTooLongFieldIsRefusedAndNothingIsSent()
        {
            using var phone = new Phone();
            phone.Run(async user =>
            {
                user.LogIn("ana@example.com");
                OpenProfile(user);
                // An empty name is expected to bring the "PETICIÓN INCORRECTA" toast and to turn
                // nombreFrame red, marking which field was refused.
                user.Type("nombreEntry", "");
                user.Tap("BtnSave");
                user.Until(() => user.Toasts.Length == 1, "the message");
                Assert.Equal("PETICIÓN INCORRECTA", user.Toasts[0]);
                var frame = user.Find<Frame>("nombreFrame");
                user.Until(() => frame.BackgroundColor == Color.Red, "the field marked");

                user.Type("nombreEntry", "Ana");
                // Thirteen digits are refused with the maximum-length message, not with the
                // bad-request one.
                user.Type("telephoneEntry", "6001112223334");
                user.Tap("BtnSave");
                user.Until(() => user.Toasts.Length == 2, "the second message");
                Assert.Equal("El campo excede de la longitud máxima admitida", user.Toasts[1]);

                // The telephone is set back to a valid number, so "ana@" is the only field left to
                // refuse.
                user.Type("telephoneEntry", "600000001");
                user.Type("emailEntry", "ana@");
                user.Tap("BtnSave");
                user.Until(() => user.Toasts.Length == 3, "the third message");
                Assert.Equal("PETICIÓN INCORRECTA", user.Toasts[2]);
                var emailFrame = user.Find<Frame>("emailFrame");
                user.Until(() => emailFrame.BackgroundColor == Color.Red, "the e-mail marked");

                var profile = OpenProfile(user);
                // The name is still "Ana Pérez" after three refusals, so none of those edits
                // reached the server.
                Assert.Equal("Ana Pérez", user.OnMain(() => profile.FindByName<Entry>("nombreEntry").Text));
            });
        }

        [Fact]
        public void ChangingThePasswordFromTheProfileAsksForTheNewOneAtTheNextLogIn()
        {
            using var phone = new Phone();
            phone.Run(async user =>
            {
                user.LogIn("ana@example.com");
                OpenProfile(user);
                user.Tap("labelChangePassword");
                user.Type("oldPasswordEntry", "Clave123");
                // "abc" is refused with a dialog labelled "CONTRASEÑA INCORRECTA". Volver closes
                // it and leaves the old password typed for the next try.
                user.Type("newPasswordEntry", "abc");
                user.Tap("BtnSavePassword");
                user.Find<Label>(x => x.Text == "CONTRASEÑA INCORRECTA", "the length dialog");
                user.Tap("Volver");

                user.Type("newPasswordEntry", "Nueva456");
                user.Tap("BtnSavePassword");
                user.Until(() => user.Toasts.Length > 0, "the answer");
                Assert.Equal(new[] { "Contraseña modificada con éxito" }, user.Toasts);
                user.OpenMenu();
                user.Tap("Salir");
            });
            // A new run logs in with Nueva456; LogIn waits for the browser, so this fails if the
            // server still wants Clave123.
            phone.Run(async user => user.LogIn("ana@example.com", "Nueva456"));
        }

        [Fact]
        public void AForcedChangeAsksForANewPasswordAndLogsInWithIt()
        {
            using var phone = new Phone();
            phone.Run(async user =>
            {
                user.Start();
                user.Tap("LoginFBButton");
                user.Type("userNameEntry", "marta@example.com");
                user.Type("passwordEntry", "Temporal1");
                user.Tap("LoginButton");
                // Temporal1 makes the app ask for a new password: a PasswordDialog shows in place
                // of the browser.
                user.Find<PasswordDialog>(x => true, "the password dialog");
                user.Tap("CancelButton");
                user.Until(() => user.Page is LoginPage, "the log-in page");

                // The form keeps its fields after the cancel, so tapping LoginButton again brings
                // back the dialog whose fields are typed next.
                user.Tap("LoginButton");
                user.Type("oldPasswordEntry", "Temporal1");
                user.Type("newPasswordEntry", "Marta2026");
                user.Tap("OkButton");
                user.Until(() => user.Page is CompanyBrowsePage, "the browser");
            });
        }
    }
}

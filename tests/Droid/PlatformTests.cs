/*
 * Exercises the Android implementations that DependencyService resolves: file storage, platform
 * details, contacts and analytics. Each test starts or logs in a user on its own Phone, which the
 * using declaration disposes at the end of the test. The test then gets a service and checks
 * either its return values or what it leaves in Android.Emulator's recorded intents, dialogs,
 * contacts and analytics lines.
 */
using System.IO;
using System.Linq;
using System.Text;
using Android.Content;
using Ixtania.XForms.Data.Interfaces.Analytics;
using Ixtania.XForms.Data.Interfaces.Platform;
using Ixtania.XForms.Pages.Company;
using Ixtania.XForms.ViewModels.Company;
using Xamarin.Forms;
using Xunit;

namespace Ixtania.Tests.Droid
{
    public class PlatformTests
    {
        [Fact]
        public void AFileWrittenIsReadBackAndAMissingOneIsNotFound()
        {
            using var phone = new Phone();
            phone.Run(async user =>
            {
                user.Start();
                // The service is resolved inside OnMain, like the other app calls in these tests;
                // only the awaited file calls run outside it.
                var files = user.OnMain(() => DependencyService.Get<IFileService>());
                // Write must report true; the stream holds the UTF-8 bytes of the text, so the
                // StreamReader on the next line reads back the same text.
                Assert.True(await files.Write(new MemoryStream(Encoding.UTF8.GetBytes("informe")), "informes", "C1.pdf"));
                Assert.Equal("informe", new StreamReader(await files.Read("informes", "C1.pdf")).ReadToEnd());
                // A name that was never written in the same folder must fail with exactly
                // FileNotFoundException, because ThrowsAsync rejects other exception types and
                // also rejects a returned stream.
                await Assert.ThrowsAsync<FileNotFoundException>(() => files.Read("informes", "C2.pdf"));
            });
        }

        [Fact]
        public void ThePlatformGivesThePackagesVersionAndTheDisplaysOrientation()
        {
            using var phone = new Phone();
            phone.Run(async user =>
            {
                user.Start();
                var platform = user.OnMain(() => DependencyService.Get<IPlatformService>());
                // This version string is the one the analytics test below expects in the ga line's
                // av parameter.
                Assert.Equal("1.0.1", platform.AppVersion);
                // The same service object is asked before and after Android.Emulator.Rotation
                // changes to 270. It has to give Portrait and then Landscape, so it must read the
                // rotation on each call.
                Assert.Equal(DeviceOrientation.Portrait, user.OnMain(() => platform.GetOrientation()));
                Android.Emulator.Rotation = Android.Views.SurfaceOrientation.Rotation270;
                Assert.Equal(DeviceOrientation.Landscape, user.OnMain(() => platform.GetOrientation()));
            });
        }

        [Fact]
        public void ACardsContactIsInsertedOrAfterAskingEdited()
        {
            using var phone = new Phone();
            phone.Run(async user =>
            {
                user.LogIn("ana@example.com");
                user.OpenResult("norvanta madrid", 1, 0);
                user.Until(() => user.Page is CompanyMasterPage, "the card");
                var card = user.OnMain(() => (CompanyViewModel)user.Page.BindingContext);

                // On the first call no contact matches, so exactly one intent must be started: an
                // insert whose extras carry the card's name, phone, email and postal address.
                user.OnMain(() => card.AddToAddressBook());
                var insert = Android.Emulator.StartedIntents.Single();
                Assert.Equal(Intent.ActionInsert, insert.Action);
                Assert.Equal("NORVANTA MADRID SL", insert.Extras["name"]);
                Assert.Equal("910000006", insert.Extras["phone"]);
                Assert.Equal("madrid@norvanta.example", insert.Extras["email"]);
                Assert.Equal("Calle Alcalá 100, 28009 Madrid", insert.Extras["postal"]);

                // The added contact's work number is the card's phone 910000006 written with
                // spaces. After it is added, the next call asks a question instead of inserting,
                // and clicking true starts an edit intent as the second intent.
                Android.Emulator.Contacts.Add("Oficina Madrid", new[] { ("91 000 00 06", Android.Provider.PhoneDataKind.Work) });
                user.OnMain(() => card.AddToAddressBook());
                user.Until(() => Android.Emulator.Dialogs.Count == 1, "the question");
                user.OnMain(() => Android.Emulator.Dialogs[0].Click(true));
                user.Until(() => Android.Emulator.StartedIntents.Count == 2, "the edit screen");
                Assert.Equal(Intent.ActionEdit, Android.Emulator.StartedIntents[1].Action);

                // This time the service is called directly, so its returned task can be watched.
                // Dismissing the dialog with Cancel must complete that task without starting a
                // third intent.
                var asked = user.OnMain(() => DependencyService.Get<IContactService>().PutContactInAddressBook(card.Contact));
                user.Until(() => Android.Emulator.Dialogs.Count == 1, "the question again");
                user.OnMain(() => Android.Emulator.Dialogs[0].Cancel());
                user.Until(() => asked.IsCompleted, "the dismissed question taken as no");
                Assert.Equal(2, Android.Emulator.StartedIntents.Count);

                var contacts = user.OnMain(() => DependencyService.Get<IContactService>().OpenAddress_iOS());
                // Each contact is flattened to first name, last name and comma-joined phones. The
                // single expected string has single spaces, so the contact added above must come
                // back with Oficina as first name and Madrid as last name. With a blank name part
                // there would be a double or a leading space.
                Assert.Equal(new[] { "Oficina Madrid 91 000 00 06" }, contacts.Select(x => x.FirstName + " " + x.LastName + " " + string.Join(",", x.Phones)));
            });
        }

        [Fact]
        public void AnalyticsPassScreensOnceAndEventsToTheTrackers()
        {
            using var phone = new Phone();
            phone.Run(async user =>
            {
                user.Start();
                var analytics = user.OnMain(() => DependencyService.Get<IGoogleAnalyticsService>());
                user.OnMain(() =>
                {
                    analytics.StartSession();
                    // The second identical TrackScreen must not add a second firebase screen line;
                    // the Assert.Single below holds that.
                    analytics.TrackScreen(EAnalyticsScreenTrack.CompanyCard);
                    analytics.TrackScreen(EAnalyticsScreenTrack.CompanyCard);
                    analytics.RaiseScreenEvent(AnalyticsScreenEvent.ReportRaiEvent);
                });
                // Settle runs before the log is read, because the checks depend on every tracker
                // having written its line.
                user.Settle();
                // The checks run while holding a lock on the log list itself, so a writer that
                // locks the same list cannot change it during the enumeration.
                lock (Android.Emulator.Analytics)
                {
                    Assert.Single(Android.Emulator.Analytics, x => x == "firebase screen empresa/ficha");
                    // The ga line for the screen must carry the app name, the version checked in
                    // the platform test and the same screen path as the firebase line.
                    Assert.Contains(Android.Emulator.Analytics, x => x.StartsWith("ga ") && x.Contains("&an=Ixtania") && x.Contains("&av=1.0.1") && x.Contains("&cd=empresa/ficha"));
                    // The screen event reaches the ga tracker with its action, category and label
                    // as separate parameters.
                    Assert.Contains(Android.Emulator.Analytics, x => x.StartsWith("ga ") && x.Contains("&ea=consultar") && x.Contains("&ec=informes") && x.Contains("&el=consultar rai"));
                }
            });
        }
    }
}

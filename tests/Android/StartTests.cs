using Ixtania.XForms.Pages.Welcome;
using Xunit;

namespace Ixtania.Tests.Android
{
    public class StartTests
    {
        [Fact]
        public void WithNothingStoredTheAppOpensOnTheWelcomeSlides()
        {
            using var phone = new Phone();
            phone.Run(async user =>
            {
                user.Start();
                user.Until(() => user.Page is WelcomePage, "the welcome page");
                Assert.Contains("Bienvenido a la nueva aplicación", user.Screen);
            });
        }
    }
}

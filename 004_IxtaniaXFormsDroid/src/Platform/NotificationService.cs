/*
 * Reports notifications as enabled on every call, without asking Android.
 */
using Android.Provider;
using Android.Net;
using Ixtania.XForms.Data.Interfaces.Platform;

[assembly: Xamarin.Forms.Dependency(typeof(Ixtania.XForms.Droid.Platform.NotificationService))]
namespace Ixtania.XForms.Droid.Platform
{
    public class NotificationService : INotificationService
    {
        public bool AreNotificationsEnabled => true;
    }
}

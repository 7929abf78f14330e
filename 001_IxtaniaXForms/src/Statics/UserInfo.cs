/*
 * Keeps the signed-in user's state in static members: session service, device id, user type and
 * stored session data. The static constructor runs on first access; it fetches IUserService and
 * loads any session saved in preferences, so HasSession can already be true at start-up. The two
 * login methods set the type, read the device id from the given session service and reload the
 * stored session data. The feature flags read that data and are false with no session. SetUserType
 * routes start-up to the browser or the welcome page, and the logout methods clear the session
 * data and return the type to GUEST.
 */
using Ixtania.XForms.Data.Interfaces;
using Ixtania.XForms.Data.Interfaces.Common.Model;
using Ixtania.XForms.Data.Interfaces.Session;
using Ixtania.XForms.Data.Interfaces.User;
using Ixtania.XForms.Data.Interfaces.User.Model;
using System;
using System.Threading.Tasks;
using Ixtania.XForms.Data.Exceptions;
using Ixtania.XForms.Localization;
using Ixtania.XForms.Pages.Menu;
using SlideOverKit;
using Xamarin.Forms;

namespace Ixtania.XForms.Statics
{
    public static class UserInfo
    {
        public static int ScrollCounts;
        public static string DeviceUID { get; private set; }
        public static ISessionService Session { get; private set; }
        /// <summary>
        /// Null when no session service has been set yet.
        /// </summary>
        public static string SessionIdentifier { get { return Session?.Session; } }

        public static UserType Type { get; private set; }
        public static SessionDataModel SessionData { get; set; }

        public static bool HasSession
        {
            get { return SessionData != null; }
        }

        public static IUserService sUserService { get; set; }

        static UserInfo()
        {
            sUserService = DependencyService.Get<IUserService>();
            SessionData = sUserService.GetSessionDataFromPreferences();
        }

        public static void LoginAsCustomer(ISessionService sessionService)
        {
            Type = UserType.CUSTOMER;
            // Blocks on the device-id task with .Result, unlike LoginAsRegistered, which awaits
            // it.
            DeviceUID = sessionService.GetDeviceUid().Result;
            Session = sessionService;
            SessionData = sUserService.GetSessionDataFromPreferences();
        }

        public static void LogOut()
        {
            SessionData = null;
            Type = UserType.GUEST;
        }

        public static bool AdvancedOptions
        {
            get { return SessionData != null && SessionData.AdvancedOptions; }
        }

        public static bool ShowAddToWallet
        {
            // Requires AdvancedOptions as well, so AddToWallet alone does not show the option.
            get { return AdvancedOptions && SessionData.AddToWallet; }
        }

        public static bool ShowDemandResearch
        {
            get { return AdvancedOptions && SessionData.DemandResearch; }
        }

        public static bool ShowAdmin
        {
            get { return SessionData != null && SessionData.ShowAdmin; }
        }

        public static void SetUserType()
        {
            if (SessionData != null)
            {
                // The type is read back from the last stored session. CUSTOMER and REGISTERED open
                // the browser; any other type, and having no session at all, open the welcome
                // page.
                Type = sUserService.SetLastSession();

                switch (Type)
                {
                    case UserType.CUSTOMER:
                    case UserType.REGISTERED:
                        App.Current.GoToBrowser();
                        break;
                    default:
                        App.Current.GoToWelcome();
                        break;
                }
            }
            else
                App.Current.GoToWelcome();
        }

        public static async Task LogOutAsync()
        {
            try
            {
                // The finally block clears the local session and sets GUEST whatever this call
                // does or throws.
                sUserService.LogOutAsync();
            }
            catch (InvalidSessionException ex)
            {
                //NO ACTION NEEDED TO TOAT THE USER
            }
            catch (Exception ex)
            {
            }
            finally
            {
                LogOut();
            }
        }

        public static async Task LoginAsRegistered(ISessionService sessionService)
        {
            Type = UserType.REGISTERED;
            DeviceUID = await sessionService.GetDeviceUid();
            Session = sessionService;
            SessionData = sUserService.GetSessionDataFromPreferences();
        }
    }
}

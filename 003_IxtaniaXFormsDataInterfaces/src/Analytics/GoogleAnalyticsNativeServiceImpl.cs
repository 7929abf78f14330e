/*
 * Abstract base for the platform analytics service that fixes the shared tracking constants and
 * leaves each tracking call to a platform subclass.
 */
namespace Ixtania.XForms.Data.Interfaces.Analytics
{
    public abstract class GoogleAnalyticsNativeServiceImpl : IGoogleAnalyticsNativeService
    {
        public const string TRACKING_ID = "UA-00000000-0";
        public const string APP_NAME = "Ixtania";
        public const string USER_ID_VAR = "&uid";
        public abstract void SetUserId(string userId);
        /// <summary>
        /// Label defaults to null, so a call may pass only category and action.
        /// </summary>
        public abstract void TrackEvent(string category, string action, string label = null);
        public abstract void TrackScreenView(string screen);
        public abstract void TrackSessionEnd();
        public abstract void TrackSessionStart();
    }
}

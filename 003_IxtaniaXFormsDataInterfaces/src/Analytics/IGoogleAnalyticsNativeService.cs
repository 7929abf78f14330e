/*
 * Declares the platform-level analytics calls for the user id, session start and end, screen views
 * and events with an optional label.
 */
namespace Ixtania.XForms.Data.Interfaces.Analytics
{
	public interface IGoogleAnalyticsNativeService
	{
		void SetUserId(string userId);
		void TrackSessionStart();
		void TrackScreenView(string screen);
		void TrackEvent(string category, string action, string label = null);
		void TrackSessionEnd();
	}
}

using System.Net;
using Ixtania.XForms.Data.Interfaces.Common.Model;

namespace Ixtania.XForms.Data.Interfaces.Analytics
{
	public interface IGoogleAnalyticsService
	{
		void SetUserId(string userId);

		// App session started from the main login screen
		void StartSession();

		void TrackScreen(EAnalyticsScreenTrack screen);

		// For external screens whose content we don't control
		void TrackScreen(string url);

		void RaiseApiCallEvent(string url);
        /// <summary>
        /// Carries the HTTP status and the server control block for failed calls.
        /// </summary>
        void RaiseApiCallErrorEvent(string url, HttpStatusCode status, ControlData control);
        void RaiseScreenEvent(AnalyticsScreenEvent evt);

        void EndSession();
	}
}

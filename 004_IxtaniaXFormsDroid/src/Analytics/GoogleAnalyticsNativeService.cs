/*
 * Sends screen views, events and the user ID to Firebase Analytics and, while a session is open,
 * to a Google Analytics tracker; the assembly attribute registers the class with the Xamarin.Forms
 * dependency service. TrackSessionStart builds the tracker, and TrackSessionEnd disposes it, so
 * between those calls only Firebase receives data. Every public method locks on the instance, and
 * Firebase calls are queued to the main thread, so they may run after the lock is released.
 */
using System;
using Android.Gms.Analytics;
using Android.Gms.Analytics.HitBuilders;
using System.Collections.Generic;
using Ixtania.XForms.Data.Interfaces.Analytics;
using Ixtania.XForms.Data.Interfaces.Platform;
using System.Security.Cryptography;
using System.Security;
using System.Text;
using Plugin.CurrentActivity;
using Android.Views;
using Android.Net;
using Android.App;
using Xamarin.Forms;
using Firebase.Analytics;
using Android.OS;

[assembly: Xamarin.Forms.Dependency(typeof(Ixtania.XForms.Droid.Analytics.GoogleAnalyticsNativeService))]
namespace Ixtania.XForms.Droid.Analytics
{
	public class GoogleAnalyticsNativeService : GoogleAnalyticsNativeServiceImpl
	{
		/// <summary>
		/// Created by TrackSessionStart and released by TrackSessionEnd, so it is null outside a
		/// session.
		/// </summary>
		private GoogleAnalytics mGA;
		private Tracker mGATracker;
		private string lastScreenTracked;

        public override void SetUserId (string userId)
		{
			lock (this) {
                Device.BeginInvokeOnMainThread(() =>
                {
                    FirebaseAnalytics.GetInstance(global::Android.App.Application.Context).SetUserId(userId);
                });
                // A null ID becomes an empty string, so the tracker's user field is blanked rather
                // than set to null.
                var uid = string.IsNullOrEmpty (userId) ? "" : userId ;
				if (mGATracker != null) {
					mGATracker.Set (USER_ID_VAR, uid);
				}
			}
		}

		public override void TrackSessionStart ()
		{
			lock (this) {
				if (mGA == null) {
					mGA = GoogleAnalytics.GetInstance (Forms.Context);
					// Queued hits are dispatched every 10 seconds.
					var numSecs = 10;
					mGA.SetLocalDispatchPeriod(numSecs);
				}
				// An existing tracker is kept, so repeated session starts do not build a second
				// one.
				if (mGATracker == null) {
					mGATracker = mGA.NewTracker ("YOUR_GA_TRACKING_ID");
					mGATracker.SetAppName (APP_NAME);
                    mGATracker.SetAppVersion(DependencyService.Get<IPlatformService>().AppVersion);
				}
			}
		}

		public override void TrackScreenView (string screen)
		{
			lock (this) {
				// Repeats of the same screen are dropped: "Home", "Home", "Settings" sends two
				// views. The last screen is recorded even without a tracker, so it is not resent
				// once a session starts.
				if (lastScreenTracked == null || !lastScreenTracked.Equals (screen)) {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        var classParam = CrossCurrentActivity.Current.Activity;
                        FirebaseAnalytics.GetInstance(global::Android.App.Application.Context).SetCurrentScreen(classParam, screen, screen);
                    });
					if (mGATracker != null) {
						mGATracker.SetScreenName (screen);
						mGATracker.Send (new ScreenViewBuilder ().Build ());
					}
					lastScreenTracked = screen;
				}
			}
		}

		public override void TrackEvent (string category, string action, string label)
		{
			lock (this) {
                Device.BeginInvokeOnMainThread(() =>
                {
                    var param = new Dictionary<string, string>() { { "action", action }, { "label", label } };
                    Bundle bundle = new Bundle();
                    foreach (var item in param)
                    {
                        bundle.PutString("item_id", item.Key);
                        bundle.PutString("item_name", item.Value);
                    }
                    FirebaseAnalytics.GetInstance(global::Android.App.Application.Context).LogEvent(category, bundle);
                });

                if (mGATracker != null) {
                    var builder = new EventBuilder();
                    builder.SetCategory (category);
					builder.SetAction (action);
					builder.SetLabel (label);
					mGATracker.Send (builder.Build ());
				}
			}
		}

		public override void TrackSessionEnd ()
		{
			lock (this) {
				// Both fields are nulled so the next TrackSessionStart rebuilds them from scratch.
				if (mGATracker != null) {
					mGATracker.Dispose ();
					mGATracker = null;
				}
				if (mGA != null) {
					mGA.Dispose ();
					mGA = null;
				}
			}
		}

		private string SHA256Encrypt(byte[] input)
		{
			var sha = new HMACSHA256 ();
			var hash = sha.ComputeHash (input);
			StringBuilder sb = new StringBuilder();
			// Two lowercase hex digits per byte turn the 32-byte hash into a 64-character string.
			for (int i = 0; i < hash.Length; i++)
			{
				sb.Append(hash[i].ToString("x2"));
			}
			return sb.ToString();
		}
	}
}

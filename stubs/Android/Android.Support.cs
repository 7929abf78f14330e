// Stand-in of the Android support libraries (tabs, pager, toolbar, AppCompat activity and button,
// permission requests), Google Analytics and Firebase Analytics (which record what they are sent
// in Emulator.Analytics) and Plugin.CurrentActivity.
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.Support.V4.App
{
    public class FragmentActivity : Activity
    {
    }

    public static class ActivityCompat
    {
        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode)
        {
            // This stub always forwards to the activity's own RequestPermissions, with none of the
            // SDK-level checks that the support library's ActivityCompat makes first.
            activity.RequestPermissions(permissions, requestCode);
        }
    }
}

namespace Android.Support.V7.App
{
    public class AppCompatActivity : V4.App.FragmentActivity
    {
    }
}

namespace Android.Support.V4.View
{
    public class ViewPager : ViewGroup
    {
        public ViewPager(Context context) : base(context)
        {
        }
    }
}

namespace Android.Support.V7.Widget
{
    public class Toolbar : ViewGroup
    {
        public Toolbar(Context context) : base(context)
        {
        }

        public Drawable NavigationIcon { get; set; }

        public void SetNavigationIcon(int resId)
        {
            NavigationIcon = new Drawable(resId);
        }
    }

    public class AppCompatButton : TextView
    {
        public AppCompatButton(Context context) : base(context)
        {
            SetAllCaps(true);
        }
    }
}

namespace Android.Support.Design.Widget
{
    public class TabLayout : ViewGroup
    {
        private readonly List<Tab> tabs = new List<Tab>();

        public TabLayout(Context context) : base(context)
        {
        }

        public int TabCount => tabs.Count;

        public Tab GetTabAt(int index)
        {
            return tabs[index];
        }

        public Tab NewTab()
        {
            return new Tab();
        }

        public void AddTab(Tab tab)
        {
            // Adding a tab here only appends it to the list. Unlike the support TabLayout, it
            // neither gives the tab its position nor selects the first tab added.
            tabs.Add(tab);
        }

        public void RemoveAllTabs()
        {
            tabs.Clear();
        }

        public sealed class Tab : Java.Lang.Object
        {
            public Drawable Icon { get; set; }
            public string Text { get; set; }
            public Views.View CustomView { get; private set; }

            public Tab SetCustomView(Views.View view)
            {
                CustomView = view;
                return this;
            }
        }
    }
}

namespace Android.Gms.Analytics
{
    public class GoogleAnalytics : Java.Lang.Object
    {
        public static GoogleAnalytics GetInstance(Context context)
        {
            // Each call returns a new instance, whereas Google Analytics returns one shared
            // instance per app.
            return new GoogleAnalytics();
        }

        /// <summary>
        /// The period is ignored here. The stub has no dispatch queue, since Send records each hit
        /// at once.
        /// </summary>
        public void SetLocalDispatchPeriod(int dispatchPeriodInSeconds)
        {
        }

        public Tracker NewTracker(string trackingId)
        {
            return new Tracker(trackingId);
        }
    }

    /// <summary>
    /// Sends its hits, with the fields set on it, to the device's analytics record.
    /// </summary>
    public class Tracker : Java.Lang.Object
    {
        private readonly Dictionary<string, string> fields = new Dictionary<string, string>();

        internal Tracker(string trackingId)
        {
            fields["&tid"] = trackingId;
        }

        public void Set(string key, string value)
        {
            fields[key] = value;
        }

        public void SetAppName(string appName)
        {
            Set("&an", appName);
        }

        public void SetAppVersion(string appVersion)
        {
            Set("&av", appVersion);
        }

        public void SetScreenName(string screenName)
        {
            Set("&cd", screenName);
        }

        public void Send(IDictionary<string, string> hit)
        {
            // A key set on both the tracker and the hit keeps the tracker's value here: tracker
            // &cd=Home with hit &cd=Cart records &cd=Home. Google Analytics lets the hit's value
            // win instead.
            var all = fields.Concat(hit.Where(x => !fields.ContainsKey(x.Key)));
            Emulator.Analytics.Add("ga " + string.Join(" ", all.OrderBy(x => x.Key).Select(x => x.Key + "=" + x.Value)));
        }
    }
}

namespace Android.Gms.Analytics.HitBuilders
{
    public class ScreenViewBuilder
    {
        public IDictionary<string, string> Build()
        {
            return new Dictionary<string, string> { ["&t"] = "screenview" };
        }
    }

    public class EventBuilder
    {
        private readonly Dictionary<string, string> hit = new Dictionary<string, string> { ["&t"] = "event" };

        public EventBuilder SetCategory(string category)
        {
            hit["&ec"] = category;
            return this;
        }

        public EventBuilder SetAction(string action)
        {
            hit["&ea"] = action;
            return this;
        }

        public EventBuilder SetLabel(string label)
        {
            hit["&el"] = label;
            return this;
        }

        public IDictionary<string, string> Build()
        {
            return new Dictionary<string, string>(hit);
        }
    }
}

namespace Firebase.Analytics
{
    public class FirebaseAnalytics : Java.Lang.Object
    {
        public static FirebaseAnalytics GetInstance(Context context)
        {
            return new FirebaseAnalytics();
        }

        public void SetUserId(string id)
        {
            Android.Emulator.Analytics.Add("firebase user " + id);
        }

        public void SetCurrentScreen(Activity activity, string screenName, string screenClassOverride)
        {
            Android.Emulator.Analytics.Add("firebase screen " + screenName);
        }

        public void LogEvent(string name, Bundle parameters)
        {
            // Only the item_id and item_name parameters are recorded; the bundle's other
            // parameters are dropped.
            Android.Emulator.Analytics.Add("firebase event " + name + " " + parameters.GetString("item_id") + "=" + parameters.GetString("item_name"));
        }
    }
}

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity
    {
        Activity Activity { get; }
        void Init(Activity activity, Bundle bundle);
    }

    public static class CrossCurrentActivity
    {
        private class CurrentActivity : ICurrentActivity
        {
            public Activity Activity { get; private set; }

            public void Init(Activity activity, Bundle bundle)
            {
                Activity = activity;
            }
        }

        public static ICurrentActivity Current { get; } = new CurrentActivity();
    }
}

using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Ixtania.Server;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Ixtania.Tests
{
    /// <summary>
    /// Runs the app as the phone does, for a test: a web service of its own, a data folder, and each
    /// start of the app in a fresh copy of the app's assemblies, as a new process would have.
    /// </summary>
    public sealed class Phone : IDisposable
    {
        private readonly Microsoft.AspNetCore.Builder.WebApplication server;

        public Phone()
        {
            server = StubServer.Start(0);
            DataDirectory = Path.Combine(Path.GetTempPath(), "ixtania-test-" + Guid.NewGuid().ToString("N"));
        }

        public string DataDirectory { get; }

        public void Dispose()
        {
            server.StopAsync().Wait();
            try
            {
                Directory.Delete(DataDirectory, true);
            }
            catch (IOException)
            {
            }
        }

        /// <summary>
        /// Runs the body, a lambda that captures nothing, in a new process of the app.
        /// </summary>
        public void Run(Func<User, Task> body)
        {
            if (body.Target != null && body.Target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Any())
            {
                throw new ArgumentException("The body must capture nothing: it runs in another copy of the assemblies.");
            }
            Environment.SetEnvironmentVariable("ANDROID_DATA", DataDirectory);
            Environment.SetEnvironmentVariable("IXTANIA_BASE_URL", StubServer.BaseUrl(server));
            var process = new Process();
            var type = process.LoadFromAssemblyPath(body.Method.DeclaringType.Assembly.Location).GetType(body.Method.DeclaringType.FullName);
            var target = body.Target == null ? null : type.GetField("<>9", BindingFlags.Static | BindingFlags.Public).GetValue(null);
            var method = type.GetMethod(body.Method.Name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            var user = process.LoadFromAssemblyPath(typeof(User).Assembly.Location).GetType(typeof(User).FullName);
            var instance = Activator.CreateInstance(user, true);
            try
            {
                ((Task)method.Invoke(target, new[] { instance })).GetAwaiter().GetResult();
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
            finally
            {
                user.GetMethod(nameof(User.Exit)).Invoke(instance, null);
            }
        }

        /// <summary>
        /// The assemblies of the app, loaded anew; the test runner's and the web service's stay shared.
        /// </summary>
        private class Process : AssemblyLoadContext
        {
            protected override Assembly Load(AssemblyName name)
            {
                var path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
                return name.Name.StartsWith("xunit") || !File.Exists(path) ? null : LoadFromAssemblyPath(path);
            }
        }
    }

    /// <summary>
    /// The app on the phone, as its user sees and works it: started from its launcher activity, with
    /// every step run on the main thread.
    /// </summary>
    public class User
    {
        private readonly Instrumentation instrumentation = new Instrumentation();

        private User()
        {
        }

        public Xamarin.Forms.Application Application => Xamarin.Forms.Application.Current;

        public void Start()
        {
            Ixtania.Device.Phone.Launch(instrumentation);
        }

        /// <summary>
        /// Waits until the app has been idle for a moment.
        /// </summary>
        public void Settle()
        {
            Ixtania.Device.Phone.WaitForQuiet(instrumentation, TimeSpan.FromSeconds(10));
        }

        /// <summary>
        /// Starts the app and logs in from the welcome slides; the browser shows.
        /// </summary>
        public void LogIn(string email, string password = "Clave123")
        {
            Start();
            Tap("LoginFBButton");
            Type("userNameEntry", email);
            Type("passwordEntry", password);
            Tap("LoginButton");
            Until(() => Page is Ixtania.XForms.Pages.Browser.CompanyBrowsePage, "the browser");
        }

        /// <summary>
        /// The toasts shown so far.
        /// </summary>
        public string[] Toasts
        {
            get
            {
                lock (Android.Emulator.Toasts)
                {
                    return Android.Emulator.Toasts.Select(x => x.Text).ToArray();
                }
            }
        }

        /// <summary>
        /// Ends the app's process: its main thread stops.
        /// </summary>
        public void Exit()
        {
            Android.OS.Looper.MainLooper.Quit();
        }

        public T OnMain<T>(Func<T> action)
        {
            T result = default;
            instrumentation.RunOnMainSync(() => result = action());
            return result;
        }

        public void OnMain(Action action)
        {
            instrumentation.RunOnMainSync(action);
        }

        /// <summary>
        /// Waits, checking on the main thread, until the condition holds.
        /// </summary>
        public void Until(Func<bool> condition, string what, int seconds = 15)
        {
            var end = DateTime.UtcNow.AddSeconds(seconds);
            while (!OnMain(condition))
            {
                if (DateTime.UtcNow > end)
                {
                    throw new TimeoutException("Still waiting for " + what + ". The screen:" + Environment.NewLine + Screen);
                }
                Thread.Sleep(20);
            }
        }

        public string Screen => OnMain(Ixtania.Device.Phone.Screen);

        /// <summary>
        /// The shown element of that name and type, on the page on top or else anywhere on the main
        /// page (its menu), waiting for it to show.
        /// </summary>
        public T Find<T>(string name) where T : Element
        {
            T found = null;
            Until(() => (found = Find<T>(Page, name) ?? Find<T>(Application.MainPage, name)) != null, name);
            return found;
        }

        /// <summary>
        /// The shown element of that type that matches, on the page on top or else on the main
        /// page, waiting for it to show.
        /// </summary>
        public T Find<T>(Func<T, bool> match, string what) where T : Element
        {
            T found = null;
            Until(() => (found = Find(Page, match) ?? Find(Application.MainPage, match)) != null, what);
            return found;
        }

        private static T Find<T>(Element element, Func<T, bool> match) where T : Element
        {
            if (element is VisualElement visual && !visual.IsVisible)
            {
                return null;
            }
            if (element is T found && match(found))
            {
                return found;
            }
            return ((IElementController)element).LogicalChildren.Select(x => Find(x, match)).FirstOrDefault(x => x != null);
        }

        private static T Find<T>(Element element, string name) where T : Element
        {
            if (element is VisualElement visual && !visual.IsVisible)
            {
                return null;
            }
            if (NameScope.GetNameScope(element)?.FindByName(name) is T found && (!(found is VisualElement shown) || shown.IsVisible))
            {
                return found;
            }
            return ((IElementController)element).LogicalChildren.Select(x => Find<T>(x, name)).FirstOrDefault(x => x != null);
        }

        /// <summary>
        /// Taps the named button, or the named view that answers taps, or else the button with that
        /// text.
        /// </summary>
        public void Tap(string name)
        {
            Tap(OnMain(() => Find<View>(Page, name) ?? Find<View>(Application.MainPage, name)) ?? Find<Button>(x => x.Text == name, name));
        }

        public void Tap(View view)
        {
            OnMain(() =>
            {
                if (view is Button button)
                {
                    button.SendClicked();
                }
                else
                {
                    view.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(view);
                }
            });
        }

        /// <summary>
        /// Taps the tab of a segmented control.
        /// </summary>
        public void TapTab(string tabId)
        {
            Tap(Find<Ixtania.XForms.Controls.SegmentedCell>(x => x.TabId == tabId, tabId));
        }

        /// <summary>
        /// Taps the row of a list that shows the item at that position.
        /// </summary>
        public void TapRow(ListView list, int index)
        {
            OnMain(() => list.NotifyRowTapped(index, list.TemplatedItems[index]));
        }

        /// <summary>
        /// The items that a list shows.
        /// </summary>
        public T[] Rows<T>(ListView list)
        {
            return OnMain(() => list.ItemsSource?.Cast<T>().ToArray() ?? new T[0]);
        }

        /// <summary>
        /// Taps the page's search bar, types the text and presses search.
        /// </summary>
        public void Search(string text)
        {
            var bar = Find<SearchBar>(x => true, "the search bar");
            Settle();
            OnMain(() => bar.Focus());
            OnMain(() => bar.Text = text);
            OnMain(() => ((ISearchBarController)bar).OnSearchButtonPressed());
        }

        public void Type(string name, string text)
        {
            var entry = Find<InputView>(name);
            OnMain(() => entry.Text = text);
        }

        /// <summary>
        /// The page on top: a modal one, else the page the main page shows.
        /// </summary>
        public Page Page => OnMain(() => Shown(Application.MainPage.Navigation.ModalStack.LastOrDefault() ?? Application.MainPage));

        private static Page Shown(Page page)
        {
            switch (page)
            {
                case NavigationPage navigation: return Shown(navigation.CurrentPage);
                case MasterDetailPage masterDetail: return Shown(masterDetail.Detail);
                case TabbedPage tabbed: return Shown(tabbed.CurrentPage);
                default: return page;
            }
        }
    }
}

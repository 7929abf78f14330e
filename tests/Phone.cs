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
        private Microsoft.AspNetCore.Builder.WebApplication server;

        public Phone()
        {
            server = StubServer.Start(0);
            DataDirectory = Path.Combine(Path.GetTempPath(), "ixtania-test-" + Guid.NewGuid().ToString("N"));
        }

        public string DataDirectory { get; }

        /// <summary>
        /// The web service's address, for a test that calls it as another device would.
        /// </summary>
        public string ServiceUrl => StubServer.BaseUrl(server);

        /// <summary>
        /// Stops the web service and starts it again: its sessions and saved changes are gone.
        /// </summary>
        public void RestartServer()
        {
            server.StopAsync().Wait();
            server = StubServer.Start(0);
        }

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

        private Activity activity;

        public void Start()
        {
            activity = Ixtania.Device.Phone.Launch(instrumentation);
        }

        /// <summary>
        /// Presses the back key.
        /// </summary>
        public void Back()
        {
            Settle();
            OnMain(() => activity.OnBackPressed());
        }

        /// <summary>
        /// Waits until the app has been idle for a moment, as a user waits for the screen before
        /// acting on it.
        /// </summary>
        public void Settle()
        {
            Ixtania.Device.Phone.WaitForQuiet(instrumentation, TimeSpan.FromSeconds(10), 150);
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
            if (Android.OS.Looper.MainLooper.IsCurrentThread)
            {
                throw new InvalidOperationException("Waiting on the main thread stops the app: wait outside the condition.");
            }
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
        /// The element of that name and type on the screen, waiting for it to show.
        /// </summary>
        public T Find<T>(string name) where T : Element
        {
            return Find<T>(x => NameScope.GetNameScope(x)?.FindByName(name) is T, name, x => (T)NameScope.GetNameScope(x).FindByName(name));
        }

        /// <summary>
        /// The element of that type on the screen that matches, waiting for it to show.
        /// </summary>
        public T Find<T>(Func<T, bool> match, string what) where T : Element
        {
            return Find<T>(x => x is T found && match(found), what, x => (T)x);
        }

        private T Find<T>(Func<Element, bool> match, string what, Func<Element, T> pick) where T : Element
        {
            T found = null;
            Until(() => (found = Search(Root, match, pick)) != null, what);
            return found;
        }

        private static T Search<T>(Element element, Func<Element, bool> match, Func<Element, T> pick) where T : Element
        {
            if (element is VisualElement visual && !visual.IsVisible)
            {
                return null;
            }
            if (match(element) && (!(pick(element) is VisualElement shown) || shown.IsVisible))
            {
                return pick(element);
            }
            return Ixtania.Device.Phone.Shown(element).Select(x => Search(x, match, pick)).FirstOrDefault(x => x != null);
        }

        /// <summary>
        /// Taps the named button, or the named view that answers taps, or else the button with that
        /// text.
        /// </summary>
        public void Tap(string name)
        {
            Tap(Find<View>(x => x is Button button && button.Text == name || NameScope.GetNameScope(x)?.FindByName(name) is View, name,
                x => x as Button ?? (View)NameScope.GetNameScope(x).FindByName(name)));
        }

        /// <summary>
        /// Opens the side menu of the browser.
        /// </summary>
        public void OpenMenu()
        {
            OnMain(() => ((MasterDetailPage)Application.MainPage).IsPresented = true);
        }

        /// <summary>
        /// Taps the tab of the browser that has this title.
        /// </summary>
        public void SelectTab(string title)
        {
            var tabs = Find<TabbedPage>(x => true, "the tabs");
            Settle();
            OnMain(() => tabs.CurrentPage = tabs.Children.First(x => x.Title == title));
        }

        /// <summary>
        /// Taps the item of the page's toolbar that has this text.
        /// </summary>
        public void TapToolbar(string text)
        {
            OnMain(() => ((IMenuItemController)Page.ToolbarItems.First(x => x.Text == text)).Activate());
        }

        public void Tap(View view)
        {
            Settle();
            OnMain(() =>
            {
                if (view is IButtonController button)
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
            Settle();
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
        /// Taps the page's search bar (putting the keyboard away first if it is up), types the text
        /// and presses the search key, which puts the keyboard away.
        /// </summary>
        public void Search(string text)
        {
            var bar = Find<SearchBar>(x => true, "the search bar");
            Settle();
            OnMain(() => bar.Unfocus());
            OnMain(() => bar.Focus());
            OnMain(() => bar.Text = text);
            OnMain(() => ((ISearchBarController)bar).OnSearchButtonPressed());
            OnMain(() => bar.Unfocus());
        }

        /// <summary>
        /// Taps the search bar, types the first text and presses the search key, then types the
        /// second and presses it again before the first answer can come.
        /// </summary>
        public void SearchTwice(string first, string second)
        {
            var bar = Find<SearchBar>(x => true, "the search bar");
            Settle();
            OnMain(() => bar.Focus());
            OnMain(() =>
            {
                bar.Text = first;
                ((ISearchBarController)bar).OnSearchButtonPressed();
                bar.Text = second;
                ((ISearchBarController)bar).OnSearchButtonPressed();
            });
        }

        /// <summary>
        /// The phone loses the web service: its address points at a closed port. Returns the address
        /// it had.
        /// </summary>
        public string LoseTheService()
        {
            var service = Environment.GetEnvironmentVariable("IXTANIA_BASE_URL");
            Environment.SetEnvironmentVariable("IXTANIA_BASE_URL", "http://127.0.0.1:9/app-movil/");
            return service;
        }

        /// <summary>
        /// Waits for the error dialog and closes it with its button.
        /// </summary>
        public void CloseErrorDialog()
        {
            Until(() => Screen.Contains("ERROR"), "the error dialog");
            Tap("OkButton");
            Until(() => !Screen.Contains("ERROR"), "the error dialog closed");
        }

        /// <summary>
        /// The result list of the browser's tab on screen.
        /// </summary>
        public ListView Results => Find<Ixtania.XForms.Controls.ListViewWithEmptySupport>("Results").List;

        /// <summary>
        /// Searches, waits for that many results and taps the one at that position.
        /// </summary>
        public void OpenResult(string text, int count, int index)
        {
            Search(text);
            var results = Results;
            Until(() => Rows<object>(results).Length == count, count + " results");
            TapRow(results, index);
        }

        public void Type(string name, string text)
        {
            var entry = Find<InputView>(name);
            Settle();
            OnMain(() => entry.Text = text);
        }

        /// <summary>
        /// The page on top: a modal one, else the main page.
        /// </summary>
        private Page Root => Application.MainPage.Navigation.ModalStack.LastOrDefault() ?? Application.MainPage;

        /// <summary>
        /// The page on top: a modal one, else the page the main page shows.
        /// </summary>
        public Page Page => OnMain(() => Shown(Root));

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

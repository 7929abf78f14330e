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
            Directory.Delete(DataDirectory, true);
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
            var type = process.LoadFromAssemblyPath(typeof(Phone).Assembly.Location).GetType(body.Method.DeclaringType.FullName);
            var target = body.Target == null ? null : type.GetField("<>9", BindingFlags.Static | BindingFlags.Public).GetValue(null);
            var method = type.GetMethod(body.Method.Name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            var user = process.LoadFromAssemblyPath(typeof(User).Assembly.Location).GetType(typeof(User).FullName);
            try
            {
                var instance = Activator.CreateInstance(user, true);
                ((Task)method.Invoke(target, new[] { instance })).GetAwaiter().GetResult();
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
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

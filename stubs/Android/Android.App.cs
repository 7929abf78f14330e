// Stand-in of Android.App: activities on the emulated device (results, permission requests and the
// contacts picker answered by the device), the application context, alert dialogs that the device
// records for the user to answer, and the instrumentation that starts activities and runs work on
// the main thread.
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;

namespace Android.App
{
    public enum Result
    {
        Canceled = 0,
        FirstUser = 1,
        Ok = -1
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class UsesPermissionAttribute : Attribute
    {
        public UsesPermissionAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
    }

    public class Application : ContextWrapper
    {
        private static readonly Application application = new Application();

        public static Context Context => application;
    }

    public class Activity : ContextWrapper
    {
        public LayoutInflater LayoutInflater => new LayoutInflater(this);

        /// <summary>
        /// The focused view; nothing has the native focus headlessly.
        /// </summary>
        public View CurrentFocus => null;

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }

        /// <summary>
        /// The back key, pressed by the user.
        /// </summary>
        public virtual void OnBackPressed()
        {
        }

        /// <summary>
        /// The device records the intent; a contacts pick is answered, later on the main thread,
        /// with the contact the user chooses (Emulator.ContactToPick), or cancelled.
        /// </summary>
        public void StartActivityForResult(Intent intent, int requestCode)
        {
            Emulator.StartedIntents.Add(intent);
            if (intent.Action == Intent.ActionPick)
            {
                var picked = Emulator.ContactToPick;
                var data = picked == null ? null : new Intent(Intent.ActionPick, ContentUris.WithAppendedId(Provider.ContactsContract.Contacts.ContentUri, picked.Value));
                new Handler(Looper.MainLooper).Post(() => OnActivityResult(requestCode, picked == null ? Result.Canceled : Result.Ok, data));
            }
        }

        /// <summary>
        /// The device asks the user for each permission not granted yet, and reports the answers to
        /// the activity later on the main thread.
        /// </summary>
        internal void RequestPermissions(string[] permissions, int requestCode)
        {
            var results = permissions.Select(x =>
            {
                if (Permissions.IsGranted(x) || Emulator.GrantPermissions)
                {
                    Permissions.Grant(x);
                    return Permission.Granted;
                }
                return Permission.Denied;
            }).ToArray();
            new Handler(Looper.MainLooper).Post(() => OnRequestPermissionsResult(requestCode, permissions, results));
        }

        internal void PerformCreate(Bundle savedInstanceState)
        {
            OnCreate(savedInstanceState);
        }
    }

    public class AlertDialog : Java.Lang.Object
    {
        private EventHandler<DialogClickEventArgs> positive;
        private EventHandler<DialogClickEventArgs> negative;

        public string Title { get; private set; }
        public string Message { get; private set; }
        public string PositiveText { get; private set; }
        public string NegativeText { get; private set; }

        public event EventHandler CancelEvent;

        /// <summary>
        /// The user's tap on a button of the dialog.
        /// </summary>
        public void Click(bool positiveButton)
        {
            Emulator.Dialogs.Remove(this);
            (positiveButton ? positive : negative)?.Invoke(this, new DialogClickEventArgs());
        }

        /// <summary>
        /// The user's back key or tap outside the dialog.
        /// </summary>
        public void Cancel()
        {
            Emulator.Dialogs.Remove(this);
            CancelEvent?.Invoke(this, EventArgs.Empty);
        }

        public class Builder
        {
            private readonly AlertDialog dialog = new AlertDialog();

            public Builder(Context context)
            {
            }

            public Builder SetTitle(string title)
            {
                dialog.Title = title;
                return this;
            }

            public Builder SetMessage(string message)
            {
                dialog.Message = message;
                return this;
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                dialog.PositiveText = text;
                dialog.positive = handler;
                return this;
            }

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                dialog.NegativeText = text;
                dialog.negative = handler;
                return this;
            }

            public AlertDialog Show()
            {
                Emulator.Dialogs.Add(dialog);
                return dialog;
            }
        }
    }

    /// <summary>
    /// Starts activities as the device's launcher does and runs work on the main thread.
    /// </summary>
    public class Instrumentation
    {
        /// <summary>
        /// The activity that the app's [Activity(MainLauncher = true)] names, among the assembly's
        /// types.
        /// </summary>
        public static Type LauncherActivity(Assembly assembly)
        {
            return assembly.GetTypes().First(x => x.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
        }

        /// <summary>
        /// Creates the intent's activity on the main thread, calls its OnCreate and returns it.
        /// </summary>
        public Activity StartActivitySync(Intent intent)
        {
            Activity activity = null;
            RunOnMainSync(() =>
            {
                activity = (Activity)System.Activator.CreateInstance(intent.Component);
                activity.PerformCreate(null);
            });
            return activity;
        }

        /// <summary>
        /// Runs the action on the main thread and waits for it (at once when called there); its
        /// exception is thrown here.
        /// </summary>
        public void RunOnMainSync(Action action)
        {
            if (Looper.MainLooper.IsCurrentThread)
            {
                action();
                return;
            }
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                new Handler(Looper.MainLooper).Post(() =>
                {
                    try
                    {
                        action();
                    }
                    catch (Exception e)
                    {
                        error = e;
                    }
                    finally
                    {
                        done.Set();
                    }
                });
                done.Wait();
            }
            if (error != null)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
            }
        }

        /// <summary>
        /// Waits until the main thread has nothing left to do.
        /// </summary>
        public void WaitForIdleSync()
        {
            while (!Looper.MainLooper.IsIdle)
            {
                Thread.Sleep(10);
            }
        }
    }
}

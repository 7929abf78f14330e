using System;
using System.Threading.Tasks;

namespace Ixtania.XForms.Droid
{
    /// <summary>
    /// Hands the next activity result of MainActivity to a handler; AwaitTask ends once the handler
    /// has run. Make it before starting the activity, so that its result is not missed.
    /// </summary>
    public class MainActivityResultAwaitHandler
    {
        private readonly MainActivity activity;
        private readonly EventHandler<ActivityResultEventArgs> handler;
        private readonly TaskCompletionSource<bool> completion = new TaskCompletionSource<bool>();

        public MainActivityResultAwaitHandler(MainActivity activity, EventHandler<ActivityResultEventArgs> handler)
        {
            this.activity = activity;
            this.handler = handler;
            activity.ActivityResult += OnActivityResult;
        }

        public Task AwaitTask
        {
            get { return completion.Task; }
        }

        private void OnActivityResult(object sender, ActivityResultEventArgs e)
        {
            activity.ActivityResult -= OnActivityResult;
            try
            {
                handler(sender, e);
                completion.TrySetResult(true);
            }
            catch (Exception exception)
            {
                completion.TrySetException(exception);
            }
        }
    }
}

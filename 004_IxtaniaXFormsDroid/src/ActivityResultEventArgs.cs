/*
 * Carries the three values of Android's activity-result callback unchanged, so a subscriber to
 * MainActivity.ActivityResult can match RequestCode against the request it made.
 */
using System;
using Android.App;
using Android.Content;

namespace Ixtania.XForms.Droid
{
    /// <summary>
    /// The result of an activity that MainActivity started.
    /// </summary>
    public class ActivityResultEventArgs : EventArgs
    {
        public ActivityResultEventArgs(int requestCode, Result resultCode, Intent data)
        {
            RequestCode = requestCode;
            ResultCode = resultCode;
            Data = data;
        }

        public int RequestCode { get; private set; }
        public Result ResultCode { get; private set; }
        public Intent Data { get; private set; }
    }
}

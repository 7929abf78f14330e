using System;
using Xamarin.Forms;

namespace Ixtania.XForms.Controls
{
    /// <summary>
    /// A frame that turns Forms' tap and pan gestures into Tap, ScrollX (the horizontal distance
    /// moved since the last update, positive to the left), ScrollXEnded and, when the pan is
    /// cancelled, GestureUnfocused.
    /// </summary>
    public class GestureFrame : Frame
    {
        public event EventHandler Tap;
        public event EventHandler<float> ScrollX;
        public event EventHandler ScrollXEnded;
        public event EventHandler GestureUnfocused;

        private double lastX;

        public GestureFrame()
        {
            HasShadow = false;
            Padding = new Thickness(0);

            var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            tap.Tapped += (s, e) => Tap?.Invoke(this, EventArgs.Empty);
            GestureRecognizers.Add(tap);

            var pan = new PanGestureRecognizer();
            pan.PanUpdated += OnPanUpdated;
            GestureRecognizers.Add(pan);
        }

        private void OnPanUpdated(object sender, PanUpdatedEventArgs e)
        {
            switch (e.StatusType)
            {
                case GestureStatus.Started:
                    lastX = 0;
                    break;
                case GestureStatus.Running:
                    ScrollX?.Invoke(this, (float)(lastX - e.TotalX));
                    lastX = e.TotalX;
                    break;
                case GestureStatus.Completed:
                    ScrollXEnded?.Invoke(this, EventArgs.Empty);
                    break;
                case GestureStatus.Canceled:
                    GestureUnfocused?.Invoke(this, EventArgs.Empty);
                    break;
            }
        }
    }
}

/*
 * Abstract base for popup content. Close detaches the view from its parent and then raises
 * CloseRequest, and the event starts with an empty delegate so raising it with no subscribers does
 * not hit null.
 */
using System;
using Xamarin.Forms;

namespace xf.popups
{
    public abstract class PopupBase : ContentView
    {
        public event EventHandler CloseRequest = delegate { };

        /// <summary>
        /// Closes the current popup instance.
        /// </summary>
        public void Close()
        {
            Parent = null;
            RaiseCloseRequest();
        }

        private void RaiseCloseRequest()
        {
            CloseRequest(this, EventArgs.Empty);
        }

    }
}

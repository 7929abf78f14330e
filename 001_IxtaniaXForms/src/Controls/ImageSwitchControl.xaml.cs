/*
 * Tappable two-state view that shows ActiveImage when checked and InactiveImage otherwise. A
 * single tap on the container flips IsChecked. Every write to IsChecked refreshes the image, but
 * OnStatusChanged fires only when the value actually changes. Setting either image path also
 * refreshes the shown image at once.
 */
using Ixtania.XForms.Statics;
using System;
using Xamarin.Forms;

namespace Ixtania.XForms.Controls
{
	public partial class ImageSwitchControl : ContentView
	{
		/// <summary>
		/// Reads and writes the label defined in markup directly; no separate field holds the text.
		/// </summary>
		public string Text 
		{
			get{ return label.Text; }
			set { label.Text = value; }
		}

        private string activeImage;
        public string ActiveImage
        {
            get { return activeImage; }
            set 
            { 
                activeImage = value;
                UpdateImageSource();
            }
        }

        private string inactiveImage;
        public string InactiveImage
        {
            get { return inactiveImage; }         
            set 
            { 
                inactiveImage = value;
                UpdateImageSource();
            }
        }

        /// <summary>
        /// Receives the new state. Because it is a plain field, assigning with = replaces any
        /// earlier handler.
        /// </summary>
        public EventHandler<bool> OnStatusChanged;

        private bool status;
        public bool IsChecked
        {
            get => status;
            set 
            { 
                // The image is refreshed even when the value is unchanged. For example, writing
                // true over true updates the source but raises no event.
                var oldStatus = status;
                status = value;
                UpdateImageSource();
                if (oldStatus != value)
                {
                    OnStatusChanged?.Invoke(this, status);
                }
            }
        }

		public ImageSwitchControl()
		{
			InitializeComponent();
            this.container.GestureRecognizers.Add(
                new TapGestureRecognizer()
                {
                    NumberOfTapsRequired = 1,
                    Command = new Command(() => Action())
                });
		}

	    protected override void LayoutChildren(double x, double y, double width, double height)
	    {
	        base.LayoutChildren(x, y, width, height);
	    }

        private void UpdateImageSource()
        {
            this.image.Source = status ? ActiveImage : InactiveImage;
        }

	    private void Action()
        {
            IsChecked = !IsChecked;
        }
	}
}

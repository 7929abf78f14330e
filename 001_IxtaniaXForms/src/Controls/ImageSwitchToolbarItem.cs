/*
 * Toolbar item that switches between two icons each time it is activated and reports the new state
 * through the callback passed to the constructor. The constructor stores the icons and callback
 * before assigning Checked, so the first icon is set right away. Because _checked starts false,
 * passing isChecked as true also fires the callback once during construction.
 */
using Ixtania.XForms.Statics;
using System;
using Xamarin.Forms;

namespace Ixtania.XForms.Controls
{
    public class ImageSwitchToolbarItem : ToolbarItem
    {
		private bool _checked;
        private Action<bool> changeNotification;
        private string checkedIcon;
        private string uncheckedIcon;

        public bool Checked
		{
			get { return _checked; }
			set 
            {
                var previousValue = _checked;
                _checked = value;
                UpdateIcon();

                if (previousValue != value)
                {
                    changeNotification?.Invoke(_checked);
                }
            }
		}

        public ImageSwitchToolbarItem(String title, string checkedIcon, string uncheckedIcon, bool isChecked, Action<bool> changeNotification)
		{
            this.Text = title;
            this.checkedIcon = checkedIcon;
            this.uncheckedIcon = uncheckedIcon;
            this.changeNotification = changeNotification;
			this.Checked = isChecked;
            this.Activated += ImageSwitchToolbarItem_Activated;
        }

        void ImageSwitchToolbarItem_Activated(object sender, EventArgs e)
        {
            // Flips the state. The Checked setter then swaps the icon and sends the notification.
            this.Checked = !Checked;
        }

        private void UpdateIcon()
        {
            Icon = _checked ? checkedIcon : uncheckedIcon;
        }

    }
}

using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Ixtania.XForms.Controls
{
    /// <summary>
    /// Keeps the selected tab of a set of options. Setting SelectedValue only records it; SelectTab
    /// records it and raises ValueChanged, with null as "no tab".
    /// </summary>
    public class SegmentedControl : View
    {
        public delegate void ValueChangedEventHandler(object sender, ValueChangedEventArgs e);

        public class ValueChangedEventArgs : EventArgs
        {
            public ValueChangedEventArgs(string newValue)
            {
                NewValue = newValue;
            }

            public string NewValue { get; private set; }
        }

        public event ValueChangedEventHandler ValueChanged;

        public List<SegmentedControlOption> Children { get; set; } = new List<SegmentedControlOption>();

        public string SelectedValue { get; set; }

        public void SelectTab(string tabId)
        {
            SelectedValue = tabId;
            ValueChanged?.Invoke(this, new ValueChangedEventArgs(tabId));
        }
    }

    public class SegmentedControlOption
    {
        public string Text { get; set; }
        public string TabId { get; set; }
    }
}

/*
 * Puts an Entry and an image button side by side. The Entry mirrors the control's bindable Text
 * (two-way) and Placeholder, and a click runs whatever buttonAction holds at that moment.
 */
using System;
using Ixtania.XForms.Statics;
using Xamarin.Forms;

namespace Ixtania.XForms.Controls
{
    /// <summary>
    /// An entry with a contacts button at its end; the button runs buttonAction.
    /// </summary>
    public class EntryWithButton : ContentView
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(EntryWithButton), null, BindingMode.TwoWay);
        public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(EntryWithButton), null);

        /// <summary>
        /// Read on each click, so it can be set after construction; while it is null, clicks do
        /// nothing.
        /// </summary>
        public Action buttonAction { get; set; }

        private readonly Entry entry;

        public EntryWithButton()
        {
            entry = new Entry { HorizontalOptions = LayoutOptions.FillAndExpand };
            // Two-way with this control as the source, so typing updates Text and setting Text
            // updates the entry.
            entry.SetBinding(Entry.TextProperty, new Binding(nameof(Text), BindingMode.TwoWay, source: this));
            entry.SetBinding(Entry.PlaceholderProperty, new Binding(nameof(Placeholder), source: this));

            // Fixed at 40 units wide with a transparent background, so only the icon shows and the
            // entry takes the rest of the row.
            var button = new ImageButton { WidthRequest = 40, BackgroundColor = Color.Transparent, Source = ImageNames.USER_ICON };
            button.Clicked += (s, e) => buttonAction?.Invoke();

            Content = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { entry, button }
            };
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public string Placeholder
        {
            get { return (string)GetValue(PlaceholderProperty); }
            set { SetValue(PlaceholderProperty, value); }
        }

        /// <summary>
        /// Goes through EntryExtensions.SetEntryUnfocus, which calls Unfocus on the inner entry.
        /// </summary>
        public void SetEntryUnfocus()
        {
            entry.SetEntryUnfocus();
        }
    }
}

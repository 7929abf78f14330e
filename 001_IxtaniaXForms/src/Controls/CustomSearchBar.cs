/*
 * Wraps a Forms SearchBar and a cancel Button in a horizontal row and exposes them through its own
 * bindable Text and Placeholder, to which the inner bar is bound with this control as the source.
 * The inner controls are private, so pages bind to the wrapper's properties and subscribe to its
 * events.
 */
using System;
using Ixtania.XForms.Localization;
using Xamarin.Forms;

namespace Ixtania.XForms.Controls
{
    /// <summary>
    /// The search bar of the browse pages: a search field with a cancel button beside it. It raises
    /// SearchCommand when the search is asked for, CancelClick on cancel, and the field's focus and
    /// text changes.
    /// </summary>
    public class CustomSearchBar : ContentView
    {
        /// <summary>
        /// Defaults to TwoWay, so a page binding to Text receives what the user types without
        /// asking for TwoWay itself.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(CustomSearchBar), null, BindingMode.TwoWay);
        public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(CustomSearchBar), null);

        public event EventHandler CancelClick;
        public event EventHandler SearchCommand;
        public event EventHandler<FocusEventArgs> BarFocused;
        public event EventHandler<TextChangedEventArgs> TextChanged;

        private readonly SearchBar searchBar;
        private readonly Button cancelButton;

        public CustomSearchBar()
        {
            searchBar = new SearchBar { HorizontalOptions = LayoutOptions.FillAndExpand };
            // The binding's source is this control, so the inner bar's text and Text stay equal in
            // both directions; Placeholder flows one way only.
            searchBar.SetBinding(SearchBar.TextProperty, new Binding(nameof(Text), BindingMode.TwoWay, source: this));
            searchBar.SetBinding(SearchBar.PlaceholderProperty, new Binding(nameof(Placeholder), source: this));
            // Each inner event is re-raised with this control as the sender and the original event
            // args passed through, so handlers see the wrapper, not the private SearchBar.
            searchBar.SearchButtonPressed += (s, e) => SearchCommand?.Invoke(this, e);
            searchBar.Focused += (s, e) => BarFocused?.Invoke(this, e);
            searchBar.TextChanged += (s, e) => TextChanged?.Invoke(this, e);

            // The button starts hidden and appears only once CancelButtonIsVisible is set to true.
            cancelButton = new Button { Text = TextResources.Global_Cancel, IsVisible = false };
            cancelButton.Clicked += (s, e) => CancelClick?.Invoke(this, e);

            Content = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { searchBar, cancelButton }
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
        /// Not bindable: it reads and writes the button directly and raises no change notification.
        /// </summary>
        public bool CancelButtonIsVisible
        {
            get { return cancelButton.IsVisible; }
            set { cancelButton.IsVisible = value; }
        }

        public void FocusBar()
        {
            searchBar.Focus();
        }
    }
}

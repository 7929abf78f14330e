/*
 * Stacks a ListView supplied through List with a no-results label from the XAML. Whenever the
 * list's ItemsSource changes, the label is shown for a null or empty source and hidden otherwise.
 */
using Xamarin.Forms;
using System.ComponentModel;
using System.Linq;

namespace Ixtania.XForms.Controls
{
    public partial class ListViewWithEmptySupport : StackLayout
    {
        private ListView listView;

        public ListView List
        {
            get { return listView; }
            set
            {
                listView = value;
                // Assigning List subscribes to its changes and adds it as a child, so it is meant
                // to be assigned once.
                listView.PropertyChanged += ListView_PropertyChanged;
                Children.Add(listView);
            }
        }

        private void ListView_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (AreChangingTheItemsOfTheListView(e.PropertyName))
            {
                // Enumerates the whole source. An empty or null source shows the message.
                if ((listView.ItemsSource?.Cast<object>().Count() ?? 0) == 0)
                {
                    // Visibility and opacity are set together, so the label is both laid out and
                    // fully opaque.
                    NoResultsLabel.IsVisible = true;
                    NoResultsLabel.Opacity = 1;
                }
                else
                {
                    NoResultsLabel.IsVisible = false;
                    NoResultsLabel.Opacity = 0;
                }
            }
        }

        private bool AreChangingTheItemsOfTheListView(string propertyName)
        {
            // Only a change to the ItemsSource property name, compared ordinally, counts as an
            // items change.
            return string.Equals("ItemsSource", propertyName);
        }

        public ListViewWithEmptySupport()
        {
            InitializeComponent();
            HorizontalOptions = LayoutOptions.FillAndExpand;
            VerticalOptions = LayoutOptions.FillAndExpand;
            Orientation = StackOrientation.Vertical;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Forwards the binding context, so List must be assigned before the context changes.
            listView.BindingContext = BindingContext;
        }
    }
}

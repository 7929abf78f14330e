/*
 * StackLayout that rebuilds all of its children whenever ItemTemplate or ItemsSource is assigned.
 * It makes one view per item and sets that item as the view's BindingContext. It does not watch
 * the collection for changes, so adding to or removing from the same source object leaves the
 * children unchanged until a source or template is assigned again.
 */
using System.Collections;
using Xamarin.Forms;
using Ixtania.XForms.Utils;

namespace Ixtania.XForms.Views.Layout
{
    /// <summary>
    /// Bindable StackLayout.
    /// </summary>
    public class BindableStackLayout : StackLayout
    {
        /// <summary>
        /// The item template property.
        /// </summary>
        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(ObjectExtensions.GetPropertyName < BindableStackLayout, DataTemplate>(o => o.ItemTemplate), typeof(DataTemplate), typeof(BindableStackLayout), null,
                BindingMode.OneWay, null, ItemTemplateChanged);

        /// <summary>
        /// The items source property.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(ObjectExtensions.GetPropertyName < BindableStackLayout, IEnumerable>(o => o.ItemsSource), typeof(IEnumerable), typeof(BindableStackLayout), null,
                BindingMode.OneWay, null, ItemsSourceChanged);

        /// <summary>
        /// Gets or sets the item template.
        /// </summary>
        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the items source.
        /// </summary>
        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// ItemTemplate property changed.
        /// </summary>
        static void ItemTemplateChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var stackLayout = (BindableStackLayout)bindable;
            // Setting both properties in turn rebuilds the children twice. The first pass may run
            // with the other property still at its default.
            UpdateChildren(stackLayout, (DataTemplate)newValue, stackLayout.ItemsSource);
        }

        /// <summary>
        /// ItemsSource property changed.
        /// </summary>
        static void ItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var stackLayout = (BindableStackLayout)bindable;
            UpdateChildren(stackLayout, stackLayout.ItemTemplate, (IEnumerable)newValue);
        }

        /// <summary>
        /// Updates the children.
        /// </summary>
        static void UpdateChildren(BindableStackLayout layout, DataTemplate dataTemplate, IEnumerable items)
        {
            // Clearing first means a null source leaves the layout empty rather than keeping stale
            // children.
            layout.Children.Clear();

            if (items == null)
                return;

            foreach (var item in items)
            {
                View view = null;
                if (dataTemplate != null)
                {
                    // The template must produce a View. Anything else, such as a Cell, makes this
                    // cast throw InvalidCastException.
                    view = (View)dataTemplate.CreateContent();
                }
                else
                {
                    // With no template, each item still gets an empty ContentView carrying the
                    // item as its BindingContext, so the child count matches the item count.
                    view = new ContentView();
                }
                view.BindingContext = item;

                layout.Children.Add(view);
            }
        }
    }
}

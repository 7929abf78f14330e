/*
 * Shows a CustomComboPickerSkin in place of a hidden ExtendedPickerWithDefaultElement, which
 * supplies the selection. Tapping the skin calls Focus on the hidden picker. When the picker's
 * selection changes, the skin text becomes the chosen Province's Literal, or the localized
 * province title otherwise, and SelectedIndexChanged is raised. ItemsSource and SelectedItem are
 * bindable on this grid, and the inner picker binds to them by name, so values set here reach the
 * picker. SelectedIndex hides the picker's first slot from callers by shifting indexes by one.
 */
using System;
using System.Collections;
using Ixtania.XForms.Data.Interfaces.Provinces.Model;
using Xamarin.Forms;

namespace Ixtania.XForms.Controls
{
    public class CustomPickerWithDefaultElement : Grid
    {
        private const int DEFAULT_ELEMENT_INDEX = 0;

        ExtendedPickerWithDefaultElement ComboPicker;
        /// <summary>
        /// Public field, not an event; it is raised with this control as sender after each inner
        /// selection change.
        /// </summary>
        public EventHandler SelectedIndexChanged;

        public CustomPickerWithDefaultElement()
        {
            // Kept invisible so only the skin is drawn. DisplayProperty names the item property
            // the picker shows for each entry.
            ComboPicker = new ExtendedPickerWithDefaultElement
            {
                IsVisible = false,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                DisplayProperty = "Literal",
                Title = Ixtania.XForms.Localization.TextResources.Province
            };

            ComboPicker.SelectedIndexChanged += (s, e) => { OnSelectedIndexChanged(s, e); };

            // Both bindings use this control as their source, so setting ItemsSource or
            // SelectedItem here updates the inner picker.
            ComboPicker.SetBinding(ExtendedPickerWithDefaultElement.ItemsSourceProperty, new Binding { Path = "ItemsSource", Source = this });
            ComboPicker.SetBinding(ExtendedPickerWithDefaultElement.SelectedItemProperty, new Binding { Path = "SelectedItem", Source = this });

            FakeComboPicker = new CustomComboPickerSkin();

            Children.Add(ComboPicker);
            Children.Add(FakeComboPicker);
            // A tap anywhere on the skin focuses the hidden picker; this is the only route to its
            // list shown here.
            FakeComboPicker.Tapped += () => { ComboPicker.Focus();  };
        }

        private void OnSelectedIndexChanged(object sender, EventArgs e)
        {
            // A null selection or any item that is not a Province resets the skin to the localized
            // title, which acts as a placeholder.
            if (ComboPicker.SelectedItem != null && ComboPicker.SelectedItem is Province)
                FakeComboPicker.CurrentValue = ((Province)ComboPicker.SelectedItem).Literal;
            else
                FakeComboPicker.CurrentValue = Ixtania.XForms.Localization.TextResources.Province;

            
            // Raised after the skin text is updated, so handlers already see the new text.
            SelectedIndexChanged?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Two-way by default. Its change callback is empty, so changes reach the picker only
        /// through the binding set in the constructor.
        /// </summary>
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create("SelectedItem", typeof(object),
            typeof(CustomPickerWithDefaultElement), default(object), BindingMode.TwoWay, null, OnSelectedItemChanged, null, null);

        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create("ItemsSource", typeof(IEnumerable),
            typeof(CustomPickerWithDefaultElement), default(IEnumerable), BindingMode.OneWay, null, OnItemsSourceChanged);

        public static readonly BindableProperty DisplayPropertyProperty = BindableProperty.Create("DisplayProperty", typeof(string),
            typeof(CustomPickerWithDefaultElement), default(string), BindingMode.OneWay, null, OnDisplayPropertyChanged);

        private static void OnSelectedItemChanged(BindableObject bindable, object oldValue, object newValue)
        {

        }

        private static void OnDisplayPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {

        }

        private static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {

        }

        /// <summary>
        /// The stored value is cast to IList on read, so a bound IEnumerable that is not an IList
        /// throws InvalidCastException here.
        /// </summary>
        public IList ItemsSource
        {
            get
            {
                return (IList)this.GetValue(ItemsSourceProperty);
            }
            set
            {
                SetValue(ItemsSourceProperty, value);
            }
        }

        public object SelectedItem
        {
            get
            {
                return GetValue(SelectedItemProperty);
            }
            set
            {
                SetValue(SelectedItemProperty, value);
            }
        }

        public string DisplayProperty
        {
            get
            {
                return (string)this.GetValue(DisplayPropertyProperty);
            }
            set
            {
                SetValue(DisplayPropertyProperty, value);
            }
        }

        /// <summary>
        /// Inner index 0 and -1 both read as -1, and reading also writes -1 back to the picker.
        /// Other indexes shift down by one, so inner 3 reads as 2; writing 2 selects inner 3, and
        /// writing -1 clears the selection.
        /// </summary>
        public int SelectedIndex
        {
            get => ComboPicker.SelectedIndex == 0 || ComboPicker.SelectedIndex == -1
                ? ComboPicker.SelectedIndex = -1 : ComboPicker.SelectedIndex - 1;
            set => ComboPicker.SelectedIndex = value == -1 ? -1 : value + 1;
        }

        /// <summary>
        /// Assigned in the constructor. It is the visible part whose text follows the picker's
        /// selection.
        /// </summary>
        private CustomComboPickerSkin FakeComboPicker;
    }
}

/*
 * A picker that always shows a localized placeholder entry at position 0, with the items of
 * ItemsSource listed after it. Every picker position is therefore one higher than the matching
 * item's index. The SelectedIndex and SelectedItem properties hide the base members and translate
 * between the two numberings. A change to ItemsSource or DisplayProperty rebuilds the entry texts
 * and re-selects the current item. When the user picks an entry, the base index event sets
 * SelectedItem. This control's own SelectedIndexChanged is raised only when the item index
 * actually moves.
 */
using Xamarin.Forms;
using System.Reflection;
using System.Collections;
using System.Linq;
using Ixtania.XForms.Localization;
using System;

namespace Ixtania.XForms.Controls
{
	public class ExtendedPickerWithDefaultElement : Picker
	{
		public static readonly BindableProperty SelectedItemProperty =
			BindableProperty.Create("SelectedItem", typeof(object), typeof(ExtendedPickerWithDefaultElement), null, BindingMode.TwoWay, propertyChanged: OnSelectedItemChanged);
		public static readonly BindableProperty ItemsSourceProperty =
			BindableProperty.Create("ItemsSource", typeof(IEnumerable), typeof(ExtendedPickerWithDefaultElement), null, BindingMode.OneWay, propertyChanged: OnItemsSourceChanged);
		public static readonly BindableProperty DisplayPropertyProperty =
			BindableProperty.Create("DisplayProperty", typeof(string), typeof(ExtendedPickerWithDefaultElement), null, BindingMode.OneWay, propertyChanged: OnDisplayPropertyChanged);
		/// <summary>
		/// Picker position of the placeholder entry; item positions start at 1.
		/// </summary>
		private const int DEFAULT_ELEMENT_INDEX = 0;

		public event EventHandler SelectedIndexChanged;

		/// <summary>
		/// Item index reported by the last handled change, used to skip duplicate notifications; -1
		/// means nothing is selected.
		/// </summary>
		public int OldSelectedIndex = -1;

		public ExtendedPickerWithDefaultElement()
		{
			// The base event is routed through OnSelectedIndexChanged, which keeps SelectedItem in
			// step and decides whether to raise this class's own event.
			base.SelectedIndexChanged += OnSelectedIndexChanged;
		}

		public IList ItemsSource
		{
			get { return (IList)GetValue(ItemsSourceProperty); }
			set { SetValue(ItemsSourceProperty, value); }
		}

		public new object SelectedItem
		{
			// Choosing the placeholder reads as no selection, whatever value the bindable property
			// still holds.
			get { if (base.SelectedIndex == DEFAULT_ELEMENT_INDEX) { return null; } else { return GetValue(SelectedItemProperty); } }
			set
			{
				this.SetValue(SelectedItemProperty, value);
				if (ItemsSource != null && ItemsSource.Contains(SelectedItem))
				{
					// IndexOf plus one converts the item index to a picker position, for example
					// the second item becomes position 2.
					SelectedIndex = ItemsSource.IndexOf(SelectedItem) + 1;
				}
				else 
				{
					// Null, or an item not found in the source, clears the picker selection
					// altogether.
					SelectedIndex = -1;
				}
			}
		}

		public new int SelectedIndex
		{
			get
			{
				// Both the placeholder and no selection report -1. Otherwise the placeholder
				// offset is removed, so picker position 3 is item 2.
				if (base.SelectedIndex == DEFAULT_ELEMENT_INDEX || base.SelectedIndex == -1)
				{
					return -1;
				}
				return base.SelectedIndex - 1;
			}
			set
			{
				// The value goes to the base unchanged, so callers pass a picker position that
				// already includes the placeholder offset.
				base.SelectedIndex = value;
			}
		}

		public string DisplayProperty
		{
			get { return (string)GetValue(DisplayPropertyProperty); }
			set { SetValue(DisplayPropertyProperty, value); }
		}

		public void OnSelectedIndexChanged(object sender, EventArgs e)
		{
			// Here SelectedIndex is the item index. With items A and B, picking B gives position
			// 2, item index 1, and SelectedItem B.
			if (this.SelectedIndex >= DEFAULT_ELEMENT_INDEX && this.SelectedIndex < this.ItemsSource.Count)
			{
				this.SelectedItem = this.ItemsSource[this.SelectedIndex];
			}
			else
			{
				this.SelectedItem = null;
			}

			// The event fires only when the item index differs from the previously recorded one.
			if (this.SelectedIndex != this.OldSelectedIndex)
			{
				this.SelectedIndexChanged?.Invoke(sender, e);
			}
			this.OldSelectedIndex = this.SelectedIndex;
		}

		public static void OnSelectedItemChanged(BindableObject bindable, object oldValue, object newValue)
		{
			var picker = (ExtendedPickerWithDefaultElement)bindable;
			picker.SelectedItem = newValue;

			if (picker.ItemsSource != null && picker.SelectedItem != null)
			{
				var index = 0;
				foreach (var item in picker.ItemsSource)
				{
					// Items are matched by reference equality, not Equals.
					if (item == picker.SelectedItem)
					{
						// Plus one skips the placeholder; the loop stops at the first match.
						picker.SelectedIndex = index + 1;
						return;
					}
					index++;
				}
			}
		}

		public static void OnDisplayPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			((ExtendedPickerWithDefaultElement)bindable).DisplayProperty = (string)newValue;
			loadItemsAndSetSelected(bindable);
		}

		public static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
		{
			((ExtendedPickerWithDefaultElement)bindable).ItemsSource = (IList)newValue;
			loadItemsAndSetSelected(bindable);
		}

		public static void loadItemsAndSetSelected(BindableObject bindable)
		{
			ExtendedPickerWithDefaultElement picker = (ExtendedPickerWithDefaultElement)bindable;
			if (picker.ItemsSource != null)
			{
				// A reload starts from an empty list, then the placeholder takes position 0.
				picker.Items.Clear();
				// The placeholder text comes from the localized resources.
				picker.Items.Add(TextResources.ExtendedPickerDefaultText);
				var index = 0;
				foreach (var item in picker.ItemsSource)
				{
					string text = string.Empty;
					if (picker.DisplayProperty != null)
					{
						// DisplayProperty is matched to a runtime property without regard to case.
						// If nothing matches, or its value is null, the entry text is empty.
						var prop = item.GetType().GetRuntimeProperties().FirstOrDefault(p => string.Equals(p.Name, picker.DisplayProperty, StringComparison.OrdinalIgnoreCase));
						if (prop != null)
							text = prop.GetValue(item)?.ToString() ?? string.Empty;
					}
					else
					{
						text = item.ToString();
					}
					picker.Items.Add(text);
					if (picker.SelectedItem != null)
					{
						if (picker.SelectedItem == item)
						{
							// Re-selects the current item by reference after the entries are
							// rebuilt, again offset by the placeholder.
							picker.SelectedIndex = index + 1;
						}
					}
					index++;
				}
			}
		}
	}
}

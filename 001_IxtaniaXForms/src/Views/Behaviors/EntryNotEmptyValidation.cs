/*
 * Behavior that keeps a read-only bindable IsValid flag in step with whether its Entry has any
 * text. The handler is added on attach and removed on detach, so a detached entry stops updating
 * the flag.
 */
using Xamarin.Forms;
using Ixtania.XForms.Utils;

namespace Ixtania.XForms.Views.Behaviors
{
    public class EntryNotEmptyValidation : Behavior<Entry>
    {
        /// <summary>
        /// IsValid starts false and only changes on a TextChanged event, so text already present at
        /// attach time is not reflected until it is edited.
        /// </summary>
        private static readonly BindablePropertyKey IsValidPropertyKey = BindableProperty.CreateReadOnly(ObjectExtensions.GetPropertyName<EntryNotEmptyValidation, bool>(o => o.IsValid), typeof(bool), typeof(EntryNotEmptyValidation), false);

        public static readonly BindableProperty IsValidProperty = IsValidPropertyKey.BindableProperty;

        public bool IsValid
        {
            get { return (bool)GetValue(IsValidProperty); }
            private set { SetValue(IsValidPropertyKey, value); }
        }

        protected override void OnAttachedTo(Entry bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.TextChanged += TextChangedHandler;
        }

        protected override void OnDetachingFrom(Entry bindable)
        {
            bindable.TextChanged -= TextChangedHandler;
            base.OnDetachingFrom(bindable);
        }

        private void TextChangedHandler(object sender, TextChangedEventArgs e)
        {
            // Only null or empty text is invalid, so a whitespace-only entry such as "  " counts
            // as valid.
            IsValid = !string.IsNullOrEmpty(e.NewTextValue);
        }
    }
}

/*
 * Renders the shared CheckBox control as a native Android check box with a custom button drawable.
 * The native checked state and the element's IsToggled are kept in step in both directions: native
 * taps write IsToggled, and IsToggled changes write back to the native control.
 */
using System.ComponentModel;
using Android.Widget;
using Ixtania.XForms.Controls;
using Ixtania.XForms.Droid.Renderers;
using Ixtania.XForms.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using static Ixtania.XForms.Utils.ObjectExtensions;
using CheckBox = Android.Widget.CheckBox;

[assembly: Xamarin.Forms.ExportRenderer(typeof(Ixtania.XForms.Controls.CheckBox), typeof(Ixtania.XForms.Droid.Renderers.CheckBoxRenderer))]
namespace Ixtania.XForms.Droid.Renderers
{
    public class CheckBoxRenderer : ViewRenderer<Controls.CheckBox, CheckBox>
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Controls.CheckBox> e)
        {
            base.OnElementChanged(e);
            // Unhooks the handler from the previous native control before it is replaced.
            if (Control != null)
                Control.CheckedChange -= CheckBox_CheckedChange;

            // A new native control is created on every element change.
            var checkBox = new CheckBox(this.Context);
            checkBox.SetButtonDrawable(Resource.Drawable.checkbox_button);
            checkBox.CheckedChange += CheckBox_CheckedChange;
            // With no element, the box starts unchecked.
            checkBox.Checked = e.NewElement != null && e.NewElement.IsToggled;

            SetNativeControl(checkBox);
        }

        void CheckBox_CheckedChange(object sender, CheckBox.CheckedChangeEventArgs e)
        {
            // The element is cast to Xamarin.Forms.Switch, so the control type must derive from
            // Switch.
            if (Control != null)
            {
                ((Xamarin.Forms.Switch)Element).IsToggled = Control.Checked;
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            switch (e.PropertyName)
            {
                // The property name is taken from the expression rather than a string literal.
                // Writing back the same value does not fire CheckedChange again.
                case var strippedName when strippedName == GetPropertyName<Controls.CheckBox, bool>(o => o.IsToggled):
                    Control.Checked = Element.IsToggled;
                    break;
            }
        }
    }
}

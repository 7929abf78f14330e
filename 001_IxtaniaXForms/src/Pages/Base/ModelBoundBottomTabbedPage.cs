/*
 * Gives tabbed pages a typed view model: the hidden BindingContext setter stores a TViewModel in
 * the base binding context and raises a property change, and ViewModel reads it back by cast,
 * giving null when the context holds another type.
 */
using Ixtania.XForms.ViewModels.Base;
using Ixtania.XForms.Utils;

namespace Ixtania.XForms.Pages.Base
{
    public class BottomTabbedPage : Xamarin.Forms.TabbedPage
    {
        public BottomTabbedPage() { }
    }

    public abstract class ModelBoundBottomTabbedPage<TViewModel> : BottomTabbedPage where TViewModel : BaseViewModel
    {
        protected TViewModel ViewModel { get { return BindingContext as TViewModel; } }

        public new TViewModel BindingContext
        {
            private get { return base.BindingContext as TViewModel; }
            set
            {
                base.BindingContext = value;
                OnPropertyChanged(ObjectExtensions.GetPropertyName<TViewModel>(() => BindingContext));
            }
        }
    }
}

/*
 * SlideMenuView base, unlike the page bases not abstract, that types BindingContext as a
 * BaseViewModel subtype. Subclasses read it through ViewModel, which is null for other context
 * types, because the hiding property's getter is private.
 */
using System.Linq.Expressions;
using SlideOverKit;
using Ixtania.XForms.Utils;
using Xamarin.Forms;

using Ixtania.XForms.ViewModels.Base;

namespace Ixtania.XForms
{
    public class ModelBoundSlideMenuView<TViewModel>
        : SlideMenuView
    
        where TViewModel : BaseViewModel
    {
        protected TViewModel ViewModel
        {
            get
            {
                return base.BindingContext as TViewModel;
            }
        }

        new public TViewModel BindingContext
        {
            private get { return base.BindingContext as TViewModel; }
            set
            {
                base.BindingContext = value;
                // The property name comes from the lambda, so the notification name keeps matching
                // the property if it is renamed.
                OnPropertyChanged(ObjectExtensions.GetPropertyName(() => this.BindingContext));
            }
        }

    }
}

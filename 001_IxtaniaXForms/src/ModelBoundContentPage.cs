/*
 * Abstract ContentPage base that narrows BindingContext to a BaseViewModel subtype. Subclasses
 * read it through ViewModel, which yields null for a context of any other type, because the hiding
 * property's getter is private.
 */
using System.Linq.Expressions;
using Ixtania.XForms.Utils;
using Ixtania.XForms.ViewModels.Base;
using Xamarin.Forms;

namespace Ixtania.XForms
{
    public abstract class ModelBoundContentPage<TViewModel> : ContentPage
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
                // The property name comes from the lambda rather than a literal, so the
                // notification follows renames of the property.
                OnPropertyChanged(ObjectExtensions.GetPropertyName(() => this.BindingContext));
            }
        }
    }	
}

/*
 * Abstract CarouselPage base that types its BindingContext as a BaseViewModel subtype. Subclasses
 * read it through ViewModel, which is null when the context is another type, because the hiding
 * property's getter is private.
 */
using System.Linq.Expressions;
using Ixtania.XForms.Utils;
using Xamarin.Forms;

using Ixtania.XForms.ViewModels.Base;

namespace Ixtania.XForms
{
    public abstract class ModelBoundCarouselPage<TViewModel> : CarouselPage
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
                // The property name comes from the lambda, so the notification still matches the
                // property if it is renamed.
                OnPropertyChanged(ObjectExtensions.GetPropertyName(() => this.BindingContext));
            }
        }
    }
}

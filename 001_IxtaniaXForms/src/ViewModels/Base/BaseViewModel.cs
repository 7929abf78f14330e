using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Ixtania.XForms.Utils;
using Xamarin.Forms;

namespace Ixtania.XForms.ViewModels.Base
{
    /// <summary>
    /// Base of every view model: change notification, the busy flag and the navigation the model
    /// may use (null when it has none).
    /// </summary>
    public abstract class BaseViewModel : INotifyPropertyChanged
    {
        private bool isBusy;

        public BaseViewModel()
        {
        }

        public BaseViewModel(INavigation navigation)
        {
            Navigation = navigation;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public INavigation Navigation { get; set; }

        public bool IsBusy
        {
            get { return isBusy; }
            set { SetProperty(ref isBusy, value); }
        }

        /// <summary>
        /// Raises the change only when the value differs from the field's.
        /// </summary>
        protected void SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return;
            }
            field = value;
            OnPropertyChanged(propertyName);
        }

        protected void RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            OnPropertyChanged(ObjectExtensions.GetPropertyName(property));
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

/*
 * Collects the old and new password, checks them locally and passes them to
 * UserPasswordViewModel.PasswordChange. Return on the old-password entry moves focus to the new
 * one. Return on the new one submits when the view model reports the password valid. A converter
 * that negates a bool in both directions is also defined here.
 */
using Ixtania.XForms.Localization;
using Ixtania.XForms.ViewModels.UserProfile;
using System;
using Xamarin.Forms.Xaml;
using xf.popups;

namespace Ixtania.XForms.Pages.UserProfile{

    public partial class UserPagePassword : UserPagePasswordXaml
    {
        public UserPagePassword()
        {           
            InitializeComponent();
            
            BtnSavePassword.Clicked += (s, e) => AcceptEventHandler();            
            oldPasswordEntry.Completed += oldPasswordEntryCompletedHandler;
            newPasswordEntry.Completed += newPasswordEntryCompletedHandler;            
        }

        void oldPasswordEntryCompletedHandler(object s, EventArgs e)
        {
            newPasswordEntry.SetEntryFocus();
        }

        void newPasswordEntryCompletedHandler(object s, EventArgs e)
        {
            if (ViewModel.PasswordIsValid)
            {
                AcceptEventHandler();  
            }
            else
            {
                newPasswordEntry.SetEntryUnfocus();
            }
        }

        async void AcceptEventHandler()
        {
            // Both fields must be non-empty, and the new password must be 6 to 20 characters
            // inclusive. A 5-character password shows the error dialog, while 6 or 20 characters
            // go through.
            if (string.IsNullOrEmpty(ViewModel.OldPassword) || string.IsNullOrEmpty(ViewModel.NewPassword) || ViewModel.NewPassword.Length < 6 || ViewModel.NewPassword.Length > 20)
            {
                this.DisplayCustomButtonDialog(TextResources.IncomeTitlePopup, TextResources.PasswordIncomeError, "Volver");
            }
            else
            {
                await ViewModel.PasswordChange();
            }
        }
    }

    
    /// <summary>
    /// The value must be a bool; null or any other type makes the unboxing cast throw.
    /// </summary>
    public class InvertBoolenConverter : Xamarin.Forms.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return !(bool)value;
        }
    }

    
    public abstract class UserPagePasswordXaml : ModelBoundContentPage<UserPasswordViewModel> { }
}

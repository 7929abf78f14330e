/*
 * Backs the current user's password change form. OldPassword and NewPassword are bound properties
 * whose setters also refresh the computed validity, legend and label properties. PasswordChange
 * sends both values to the user service in a PasswordUserModel created without arguments, keeping
 * IsBusy set only while the call runs.
 */
using System;
using System.Threading.Tasks;
using Ixtania.XForms.Data.Interfaces.User;
using Ixtania.XForms.Data.Exceptions;
using Ixtania.XForms.Data.Interfaces.User.Model;
using Ixtania.XForms.ViewModels.Base;
using Xamarin.Forms;
using Ixtania.XForms.Statics;
using Ixtania.XForms.Data.Interfaces.Platform;
using Ixtania.XForms.Localization;
using System.Text.RegularExpressions;
using Ixtania.XForms.Data.Interfaces.Common.Model;
using Ixtania.XForms.Data.Interfaces.Session;

namespace Ixtania.XForms.ViewModels.UserProfile
{
	public class UserPasswordViewModel : BaseViewModel
	{
        protected static readonly IUserService sUserService = DependencyService.Get<IUserService>();
		public string mNewPassword;
		public string mOldPassword;
		public bool mShowPassword;
		public bool mPasswordIsValid;

		public async Task PasswordChange()
		{
			this.IsBusy = true;
			try
			{
				// No redirect is passed to the model here, unlike the dialog version, which builds
				// it from a RedirectData.
				var usuario = new PasswordUserModel();
                usuario.CurrentPassword = this.OldPassword;
                usuario.NewPassword = this.NewPassword;
                // The service's result is not read, so success is not reported; failures reach the
                // caller as exceptions after finally clears IsBusy.
                await sUserService.PasswordChange(usuario);
            }
            finally
            {
                this.IsBusy = false;
            }
		}

        public string NewPassword
        {
            get
            {
                return mNewPassword;
            }
            set
            {
                // The dependent properties have no setters of their own, so they must be re-raised
                // here or the bound view keeps showing stale values.
                SetProperty(ref mNewPassword, value, "NewPassword");
                RaisePropertyChanged(() => PasswordIsValid);
                RaisePropertyChanged(() => NewPasswordLabel);
				RaisePropertyChanged(() => IsLegendVisible);
            }
        }

        public string OldPassword
        {
            get
            {
                return mOldPassword;
            }
            set
            {
                SetProperty(ref mOldPassword, value, "OldPassword");
                RaisePropertyChanged(() => PasswordIsValid);
				RaisePropertyChanged(() => NewPasswordLabel);
				RaisePropertyChanged(() => IsLegendVisible);
			}
        }

        public bool ShowPassword
        {
            get
            {
                return mShowPassword;
            }
            set
            {
                SetProperty(ref mShowPassword, value, "ShowPassword");
            }
        }

        public bool PasswordIsValid
        {
            get
            {
                // Needs six or more characters made only of ASCII letters and digits, with at
                // least one of each. For example, "Pass12" passes, "pass 12" fails on the space,
                // and "123456" fails for lack of a letter.
                Regex regex = new Regex(@"^(?=.*[A-Za-z])(?=.*\d)[A-Za-z\d]{6,}$");
                if (string.IsNullOrEmpty(this.OldPassword)
                    || string.IsNullOrEmpty(this.NewPassword)
                    || (this.OldPassword.Length < 6)
                    || (!regex.Match(this.NewPassword).Success)
                )
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

		public bool IsLegendVisible
		{
			get
			{
				return !PasswordIsValid;
			}
		}

		public string NewPasswordLabel
		{
			get
			{
				// Appends "(*)" while the input is invalid; when it is valid the result ends with
				// a single trailing space.
				return string.Format("{0} {1}", TextResources.Password_NewPasswordLabel, (IsLegendVisible) ? "(*)" : "");
			}
		}
	}
}

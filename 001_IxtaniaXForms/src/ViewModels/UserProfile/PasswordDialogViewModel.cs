/*
 * Backs a password dialog that works from a RedirectData. It can change the password through a
 * PasswordUserModel built from that redirect, or log in with the redirect's LINT_KEY and the typed
 * new password. Both operations set IsBusy while they run and report the outcome as a bool instead
 * of throwing. Each password setter also raises notifications for PasswordIsValid,
 * NewPasswordLabel and IsLegendVisible, because those are computed on every read and store
 * nothing.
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
    public class PasswordDialogViewModel : BaseViewModel
    {
        public RedirectData Redir { get; set; }
        public PasswordDialogViewModel(RedirectData redir) : base()
        {
            this.Redir = redir;
        }

        protected static readonly IUserService sUserService = DependencyService.Get<IUserService>();
        /// <summary>
        /// Public backing fields: writing them directly skips the change notifications that the
        /// properties below raise.
        /// </summary>
        public string mNewPassword;
        public string mOldPassword;
        public bool mShowPassword;
        public bool mPasswordIsValid;

        public async Task<bool> PasswordChange()
        {
            this.IsBusy = true;
            try
            {
                var usuario = new PasswordUserModel(this.Redir);
                usuario.CurrentPassword = this.OldPassword;
                usuario.NewPassword = this.NewPassword;
                var result = await sUserService.PasswordChange(usuario);
                // Returns the service's IsOk flag as the result.
                return (result.IsOk);
            }
            catch
            {
                // Any exception, including one from the service, yields false with no message,
                // unlike Login, which shows a toast.
                return false;
            }
            finally
            {
                this.IsBusy = false;
            }
        }

        public async Task<bool> Login()
        {
            IsBusy = true;
            try
            {
                // The typed new password is sent as the login password together with the
                // redirect's key.
                var serviceResponse = await sUserService.LoginAsync(this.Redir.LINT_KEY, this.NewPassword);
                // Succeeds only when both Session and SessionData are present. If
                // LoginAsRegistered then throws, the catch below shows the toast and returns
                // false.
                if ((serviceResponse.Session != null) && (serviceResponse.SessionData != null))
                {
                    await UserInfo.LoginAsRegistered(serviceResponse);
                    return true;
                }
                else
                {
                    return false;
                }

            }
            catch (Exception)
            {
                DependencyService.Get<IToast>().ToastForTextShortDuration("No se ha podido realizar el login");
                return false;
            }
            finally
            {
                IsBusy = false;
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
                // The new password must be at least six characters, contain at least one ASCII
                // letter and one digit, and use nothing else. For example, "abc123" passes,
                // "abcdef" fails for lack of a digit, and "abc12!" fails because of the symbol.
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
                // Yields the label, a space, and "(*)" while the input is invalid, or the label
                // with a trailing space once it is valid.
                return string.Format("{0} {1}", TextResources.Password_NewPasswordLabel, (IsLegendVisible) ? "(*)" : "");
            }
        }
    }

}

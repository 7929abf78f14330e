/*
 * Edits the user's name, phone and e-mail and saves them through the bound UserViewModel. Each
 * entry's Completed event moves focus to the next field. The last field saves only when the view
 * model reports valid data. Before ViewModel.Save runs, validateSaveEventHandler resets the three
 * field frames to the palette colour, paints the failing ones red and shows one toast. A tap on
 * the change-password label pushes UserPagePassword, guarded by a static semaphore so that a burst
 * of taps opens only one page.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading;
using Ixtania.XForms.Data.Interfaces.Platform;
using Ixtania.XForms.Localization;
using Ixtania.XForms.UserProfile;
using Ixtania.XForms.ViewModels.UserProfile;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using xf.popups;


namespace Ixtania.XForms.Pages.UserProfile{
    public partial class UserPage : UserPageXaml{
        
        public UserPage(){
            InitializeComponent();
            
            BtnSave.Clicked += (s,e) => SaveEventHandler();
            // A label has no click event, so a single-tap recognizer runs the navigation command.
            labelChangePassword.GestureRecognizers.Add( new TapGestureRecognizer { NumberOfTapsRequired = 1, Command = new Command(() => PasswordChangeEventHandler()),});
            // Completed chains focus from name to phone to e-mail, so the keyboard's return key
            // walks through the form.
            nombreEntry.Completed += nombreEntryCompletedHandler;
            telephoneEntry.Completed += telephoneEntryCompletedHandler;
            emailEntry.Completed += emailEntryCompletedHandler;
        }


        void nombreEntryCompletedHandler(object s, EventArgs e)
        {
            telephoneEntry.SetEntryFocus();
        }

        void telephoneEntryCompletedHandler(object s, EventArgs e)
        {
            emailEntry.SetEntryFocus();
        }

        void emailEntryCompletedHandler(object s, EventArgs e)
        {
            // Saves on return only when the view model accepts the data; otherwise the keyboard is
            // dismissed and the user fixes the fields and presses Save.
            if (ViewModel.UserDataIsValid)
            {
                SaveEventHandler();
            }
            else
            {
                emailEntry.SetEntryUnfocus();                
            }
        }

        async void SaveEventHandler()
        {
            // IsBusy is cleared in finally, so the busy state ends whether validation stops, Save
            // succeeds or Save throws.
            IsBusy = true;

            try
            {
                #region VALIDATE ALL FIELDS HANDLER
                if (validateSaveEventHandler()){
                    await ViewModel.Save();
                }

                #endregion                    
            }
            catch (System.Net.Http.HttpRequestException exception)
            {
                // The data could not be sent; the service's own refusals come as toasts.
                this.DisplayOkDialog(TextResources.Global_Error, exception.Message);
            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Checks presence first: an empty name or phone, or an e-mail that fails
        /// customEmailValidate, turns that frame red and shows the mandatory toast. Lengths are
        /// checked only when all three fields are present; a 13-character phone then gives the
        /// too-long toast with no frame marked.
        /// </summary>
        bool validateSaveEventHandler(){
            var valid = true;
            // The reset is queued on the main thread before any red marking. This run's marks
            // therefore land after the reset, and marks from an earlier run are cleared.
            validateBeforeHelperSaveEventHandler();

            if (ViewModel.Nombre == null || ViewModel.Nombre.Length <= 0){
                validateHelperSaveEnventHandler(nombreFrame);
                valid = false;
            }

            if (ViewModel.Telefono == null || ViewModel.Telefono.Length <= 0){
                validateHelperSaveEnventHandler(telephoneFrame);                
                valid = false;
            }

            if (!customEmailValidate()){
                validateHelperSaveEnventHandler(emailFrame);
                valid = false;
            }

            if (!valid){
                DependencyService.Get<IToast>().ToastForTextLongDuration(TextResources.Mandatory_All_Field);
            }
            else if (
                (ViewModel.Nombre != null && ViewModel.Nombre.Length > 100) ||
                (ViewModel.Telefono != null && ViewModel.Telefono.Length > 12) ||
                (ViewModel.Email != null && ViewModel.Email.Length > 100)){
                valid = false;
                DependencyService.Get<IToast>().ToastForTextLongDuration(TextResources.Too_long_field);
            }

            return valid;
        }

        /// <summary>
        /// Returns true only when a session user code exists and the e-mail matches the pattern. A
        /// null e-mail or no session gives false, which is reported as a missing field.
        /// </summary>
        bool customEmailValidate(){
            
            bool valid = false;
            string currentEmail = Statics.UserInfo.SessionData.COD_USUARIO;

            // With a session, the e-mail typed in the form must match the pattern.
            if (currentEmail != null && ViewModel.Email != null && new Regex("^[\\w!#$%&'*+\\-/=?\\^_`{|}~]+(\\.[\\w!#$%&'*+\\-/=?\\^_`{|}~]+)*@((([\\-\\w]+\\.)+[a-zA-Z]{2,4})|(([0-9]{1,3}\\.){3}[0-9]{1,3}))$").Match(ViewModel.Email).Success){
                    valid = true;
            }

            return valid;
        }

        void validateHelperSaveEnventHandler(Frame controlFrame)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                controlFrame.BackgroundColor = Color.Red;
            });
        }

        void validateBeforeHelperSaveEventHandler()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                nombreFrame.BackgroundColor = Statics.Palette.BackgroundColor;
                telephoneFrame.BackgroundColor = Statics.Palette.BackgroundColor;
                emailFrame.BackgroundColor = Statics.Palette.BackgroundColor;
            });
        }

        /// <summary>
        /// Static, so it is shared by every UserPage instance. Wait(0) never blocks: it returns
        /// false while a push is in progress, and that tap is dropped.
        /// </summary>
        static SemaphoreSlim SemaforIn = new SemaphoreSlim(1);
        async void PasswordChangeEventHandler()
        {
            if (SemaforIn.Wait(0))
            {
                await Navigation.PushAsync(new UserPagePassword() { BindingContext = new UserPasswordViewModel { ShowPassword = false } });
                // Released only after PushAsync completes, so taps during the push are ignored.
                SemaforIn.Release();
            }            
        }

        /// <summary>
        /// Reads a name picked through the contact service and writes it into ViewModel.Nombre.
        /// </summary>
        async void AgendChangeEventHandler()
        {            
            IContactService contactoService = DependencyService.Get<IContactService>();
            try
            {
                string name = await contactoService.OpenAddress();
                ViewModel.Nombre = name;                
            }
            catch (Exception )
            {
            }
        }
    }


    public abstract class UserPageXaml : ModelBoundContentPage<UserViewModel> {}
}

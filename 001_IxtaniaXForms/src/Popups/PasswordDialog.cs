/*
 * Runs a popup that changes the user's password and then logs in again. The constructor sets up
 * the view model, the button captions and the keyboard handlers. OK, or Enter in the new-password
 * field, goes through AcceptEventHandler. It checks the input and asks the view model to change
 * the password. When the change succeeds, relogingEvent closes the popup, logs in through the view
 * model and, only if that login succeeds, opens the browser page. A static semaphore makes
 * overlapping accept attempts, even from different dialog instances, drop out instead of queueing.
 */
using Xamarin.Forms;
using System.Threading;
using Ixtania.XForms.Data.Interfaces.Common.Model;
using Ixtania.XForms.Localization;
using Ixtania.XForms.ViewModels.UserProfile;
using System;
using Xamarin.Forms.Xaml;
using xf.popups;
using Ixtania.XForms.Data.Interfaces.Platform;

namespace Ixtania.XForms.Popups
{
    public partial class PasswordDialog : PopupBase
    {
        /// <summary>
        /// Shared by every PasswordDialog instance with a count of one, so at most one accept
        /// attempt runs at a time.
        /// </summary>
        private static SemaphoreSlim SemaforIn = new SemaphoreSlim(1);
        /// <summary>
        /// True after OK is tapped and false after Cancel, whether or not the password change later
        /// succeeds.
        /// </summary>
        public bool Result { get; private set; }
        PasswordDialogViewModel ViewModel;

        public PasswordDialog(RedirectData redir)
        {
            ViewModel = new PasswordDialogViewModel(redir);
            // The view model is assigned before InitializeComponent, so the XAML bindings already
            // have a context when they are created.
            BindingContext = ViewModel;
            InitializeComponent();
            // The single action is the iOS argument of Device.OnPlatform, so only iOS widens both
            // buttons by 1.4, for example 100 to 140.
            Device.OnPlatform(() =>
            {
                OkButton.WidthRequest = OkButton.Width * 1.4;
                CancelButton.WidthRequest = CancelButton.Width * 1.4;
            });

            var translator = DependencyService.Get<ILocalizationService>();

            // An empty title resource leaves the title blank, an empty accept resource hides OK
            // entirely, and an empty cancel resource falls back to "Cancel".
            if (string.IsNullOrEmpty(TextResources.PasswordDialog_Title))
            {
                Title.Text = "";
            }
            else
            {
                Title.Text = translator.TryTranslate(TextResources.PasswordDialog_Title);
            }
            if (string.IsNullOrEmpty(TextResources.Password_Acept))
            {
                OkButton.IsVisible = false;
            }
            else
            {
                OkButton.Text = translator.TryTranslate(TextResources.Password_Acept);
            }
            if (string.IsNullOrEmpty(TextResources.PasswordDialog_CANCEL_BTN))
            {
                CancelButton.Text = "Cancel";
            }
            else
            {
                CancelButton.Text = translator.TryTranslate(TextResources.PasswordDialog_CANCEL_BTN);
            }
            OkButton.Clicked += (s, e) =>
            {
                Result = true;
                AcceptEventHandler();
            };

            CancelButton.Clicked += (s, e) =>
            {
                Result = false;
                Close();
            };


            oldPasswordEntry.Completed += oldPasswordEntryCompletedHandler;
            newPasswordEntry.Completed += newPasswordEntryCompletedHandler;
            // One recognizer is attached to the page, the container and the title, so a tap on any
            // of them takes focus off both password entries.
            var tgr = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1,
                Command = new Command(() =>
                {
                    oldPasswordEntry.SetEntryUnfocus();
                    newPasswordEntry.SetEntryUnfocus();
                })
            };

            GestureRecognizers.Add(tgr);
            container.GestureRecognizers.Add(tgr);
            titleContainer.GestureRecognizers.Add(tgr);
        }

        private void oldPasswordEntryCompletedHandler(object s, EventArgs e)
        {
            newPasswordEntry.SetEntryFocus();
        }

        private void newPasswordEntryCompletedHandler(object s, EventArgs e)
        {
            // Enter submits only when the view model reports a valid password, and the entry loses
            // focus either way.
            if (ViewModel.PasswordIsValid)
            {
                AcceptEventHandler();
            }
            newPasswordEntry.SetEntryUnfocus();
        }

        private async void AcceptEventHandler()
        {
            bool entered = false;
            try
            {
                // Wait(0) returns at once, so a second tap during a running change is ignored
                // rather than queued; only the caller that entered releases.
                if (SemaforIn.Wait(0))
                {
                    entered = true;
                    // The new password must be 6 to 20 characters inclusive: 5 or 21 characters
                    // show the error toast, while 6 or 20 go on to PasswordChange.
                    if (string.IsNullOrEmpty(ViewModel.OldPassword) || string.IsNullOrEmpty(ViewModel.NewPassword) || ViewModel.NewPassword.Length < 6 || ViewModel.NewPassword.Length > 20)
                    {
                        DependencyService.Get<IToast>().ToastForTextShortDuration(TextResources.PasswordIncomeError);
                    }
                    else if (await ViewModel.PasswordChange())
                    {
                        relogingEvent();
                    }
                }
            }
            catch (Exception ex)
            {
            }
            finally
            {
                if (entered)
                {
                    SemaforIn.Release();
                }
            }
        }

        private async void relogingEvent()
        {
            bool logged = false;

            // The popup is closed and its content cleared before the login starts; the browser
            // opens only when Login returns true, and a thrown exception leaves logged false.
            Close();
            Content = null;
            try
            {
                logged = await ViewModel.Login();
            }
            catch (Exception)
            {
            }
            finally
            {
                if (logged) { App.Current.GoToBrowser(); }
            }
        }
    }
}

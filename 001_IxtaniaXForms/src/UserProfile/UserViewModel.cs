/*
 * Copies the name, phone and email from the service's UserData into its own fields, so edits
 * change only this model until Save sends a new UserData built from them. Each setter also
 * re-announces UserDataIsValid, so a bound control can follow it.
 */
using System.Threading.Tasks;
using Ixtania.XForms.Data.Interfaces.User;
using Ixtania.XForms.Data.Interfaces.User.Model;
using Ixtania.XForms.ViewModels.UserProfile;
using Xamarin.Forms;

namespace Ixtania.XForms.UserProfile
{
    /// <summary>
    /// The user's profile as the service gives it: name, phone and email, saved back with the
    /// advertising choice it came with.
    /// </summary>
    public class UserViewModel : UserProfileViewModel
    {
        private static readonly IUserService sUserService = DependencyService.Get<IUserService>();

        private readonly UserData data;
        private string nombre;
        private string telefono;
        private string email;

        public UserViewModel(UserDataResult userData)
        {
            // A null result or null Datos falls back to an empty UserData, so the fields start
            // null and data.Publicidad is still readable in Save.
            data = userData?.Datos ?? new UserData();
            nombre = data.Nombre;
            telefono = data.Telefono;
            email = data.Email;
        }

        public string Nombre
        {
            get { return nombre; }
            // UserDataIsValid is raised even when SetProperty found the value unchanged and
            // returned early.
            set { SetProperty(ref nombre, value); RaisePropertyChanged(() => UserDataIsValid); }
        }

        public string Telefono
        {
            get { return telefono; }
            set { SetProperty(ref telefono, value); RaisePropertyChanged(() => UserDataIsValid); }
        }

        public string Email
        {
            get { return email; }
            set { SetProperty(ref email, value); RaisePropertyChanged(() => UserDataIsValid); }
        }

        public bool UserDataIsValid
        {
            // IsNullOrEmpty accepts whitespace, so a phone of " " counts as filled in.
            get { return !string.IsNullOrEmpty(Nombre) && !string.IsNullOrEmpty(Telefono) && !string.IsNullOrEmpty(Email); }
        }

        public async Task Save()
        {
            IsBusy = true;
            try
            {
                // Publicidad is not editable here and is sent back exactly as it was loaded.
                await sUserService.SaveAsync(new UserData { Nombre = Nombre, Telefono = Telefono, Email = Email, Publicidad = data.Publicidad });
            }
            finally
            {
                // Cleared even when SaveAsync throws; the exception still reaches the caller.
                IsBusy = false;
            }
        }
    }
}

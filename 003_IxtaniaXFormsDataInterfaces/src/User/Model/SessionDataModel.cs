/*
 * Login, logout and profile-edit responses plus the session they carry. Success flags need a
 * Control.Resultado of exactly 1, and the permission flags on SessionDataModel read string rights
 * where only "1" grants.
 */
using Ixtania.XForms.Data.Interfaces.Common.Model;

namespace Ixtania.XForms.Data.Interfaces.User.Model
{
    public class EditUserInfoResult : BaseServiceModel
    {
        public bool Success
        {
            get
            {
                // Control must be set before reading Success; only a Resultado of 1 gives true.
                if (Control.Resultado != 1)
                    return false;
                return true;
            }
        }
    }

    public class LogOutResult : BaseServiceModel
    {
        public bool Success
        {
            get
            {
                // Same rule: Control must be set, and only Resultado 1 gives true.
                if (Control.Resultado != 1)
                    return false;
                return true;
            }
        }
    }

    public class LoginResult : BaseServiceModel
    {
        public SessionDataModel User { get; set; }
    }

    public class SessionDataModel
    {
        public string USER_NAME { get; set; }
        public string ID_SESION { get; set; }
        public string COD_USUARIO { get; set; }
        public string ID_RECONEXION { get; set; }

        /// <summary>
        /// Read-only mirror of USER_NAME, so setting a name means setting USER_NAME.
        /// </summary>
        public string NOMBRE { get { return USER_NAME; } }
        public string EMAIL { get; set; }

        public PermissionData Derechos { get; set; }

        /// <summary>
        /// True when either the wallet or the research right is "1"; for example AddCartera "0" and
        /// Investigado "1" gives true.
        /// </summary>
        public bool AdvancedOptions
        {
            get
            {
                // A missing rights block denies every permission, here and in the three flags
                // below.
                if (Derechos == null)
                    return false;
                return Derechos.AddCartera == "1" || Derechos.Investigado == "1";
            }
        }

        public bool AddToWallet
        {
            get
            {
                if (Derechos == null)
                    return false;
                return Derechos.AddCartera == "1";
            }
        }

        public bool DemandResearch
        {
            get
            {
                if (Derechos == null)
                    return false;
                return Derechos.Investigado == "1";
            }
        }

        public bool ShowAdmin
        {
            get
            {
                if (Derechos == null)
                    return false;
                return Derechos.Administradores == "1";
            }
        }
    }
}

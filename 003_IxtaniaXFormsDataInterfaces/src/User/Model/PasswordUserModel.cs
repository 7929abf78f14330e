/*
 * Password change request holding the user id, session and old and new passwords.
 */
using Ixtania.XForms.Data.Interfaces.Common.Model;

namespace Ixtania.XForms.Data.Interfaces.User.Model
{
    public class PasswordUserModel
    {
        /// <summary>
        /// Takes UserId from LINT_KEY and UserSession from LINT_NAME; redir must not be null.
        /// </summary>
        public PasswordUserModel(RedirectData redir) //from rd
        {
            UserId = redir.LINT_KEY;
            UserSession = redir.LINT_NAME;
        }

        public PasswordUserModel() //for deserialization
        {
        }

        public string UserId { get; set; }
        public string UserSession { get; set; }
        public string CurrentPassword { get; set; }
        public string NewPassword { get; set; }
    }
}

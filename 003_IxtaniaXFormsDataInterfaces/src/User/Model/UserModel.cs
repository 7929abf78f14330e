/*
 * User with a display name and a username.
 */
namespace Ixtania.XForms.Data.Interfaces.User.Model
{
    public class UserModel
    {
        public string Name { get; set; }
        public string Username { get; set; }
    }
}

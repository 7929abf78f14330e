/*
 * Profile edit request carrying name, surnames, phone, NIF, old and new email and password.
 */
namespace Ixtania.XForms.Data.Interfaces.User.Model
{
	public class UserInfoModel
	{
		public string Nombre{ get; set; }
		public string Apellidos{get;set;}
		public string Tlf{get;set;}
		public string NIF{get;set;}
		public string New_Email { get; set; }
		public string Old_Email { get; set; }
		public string Password { get; set;}
	}
}

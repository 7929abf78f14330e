/*
 * Registration request with name, surname, NIF, phone, email and password.
 */
namespace Ixtania.XForms.Data.Interfaces.User.Model
{
	public class RegisterModel
	{
		public string Nombre {get;set;}
		public string Apellido{get;set;}
		public string NIF{get;set;}
		public string Tlf{get;set;}
		public string Email{get;set;}
		public string Password{get;set;}
	}
}

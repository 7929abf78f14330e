/*
 * User profile data and its load and save responses; the advertising flag is stored as a "1"/"0"
 * string.
 */
namespace Ixtania.XForms.Data.Interfaces.User.Model
{
	public class UserData
	{
		public string Nombre { get; set; }
		public string Telefono { get; set; }
		public string Email { get; set; }
		public string Publicidad { get; set; }

		public bool HasPublicidad
		{
			// Any stored value other than "1", null included, reads as false.
			get { return Publicidad == "1"; }
			set { Publicidad = value ? "1" : "0"; }
		}
	}
	public class UserSaveDataResult : Common.Model.BaseServiceModel{
	}
	public class UserDataResult : Common.Model.BaseServiceModel
	{
		public UserData Datos { get; set; }
	}
}

/*
 * Lists the user levels; GUEST is the default because it is the first value.
 */
namespace Ixtania.XForms.Data.Interfaces.User.Model
{
	public enum UserType
	{
		GUEST,
		REGISTERED,
		CUSTOMER
	}
}

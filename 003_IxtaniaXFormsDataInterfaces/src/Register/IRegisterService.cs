/*
 * Declares one async call that takes a RegisterModel and reports success as a bool.
 */
using System.Threading.Tasks;
using Ixtania.XForms.Data.Interfaces.User.Model;

namespace Ixtania.XForms.Data.Interfaces.Register
{
	public interface IRegisterService
	{
		Task<bool> SignInAsync(RegisterModel model);
	}
}

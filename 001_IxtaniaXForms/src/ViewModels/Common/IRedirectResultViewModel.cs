/*
 * Declares a class with one private RedirectData property, reachable only from its own members.
 */
using Ixtania.XForms.Data.Interfaces.Common.Model;

namespace Ixtania.XForms.ViewModels.Common
{
	public class IRedirectResultViewModel
	{
		RedirectData Redireccion { get; set; }
	}
}

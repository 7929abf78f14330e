/*
 * Registration response with the new session data; success needs a control block whose Resultado
 * is exactly 1.
 */
using Ixtania.XForms.Data.Interfaces.Common.Model;
using Ixtania.XForms.Data.Interfaces.User.Model;

namespace Ixtania.XForms.Data.Interfaces.Register.Model
{
	public class RegisterResult : BaseServiceModel
	{
		public SessionDataModel User { get; set; }
		public bool RegisterSucess {
			get {
				if (Control == null || Control.Resultado != 1)
					return false;
				return true;
			}
		}

	}
}

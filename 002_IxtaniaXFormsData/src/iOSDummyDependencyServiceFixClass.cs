using System.Linq;

namespace Ixtania.XForms.Data
{
	/// <summary>
	/// Has no state or behaviour. Only the type's existence matters for the linker issue described
	/// on the constructor.
	/// </summary>
	public class iOSDummyDependencyServiceFixClass
	{
		/// <summary>
		/// Because of the linker in iOS if we request a service from the DepedencyService only within a service (PRD-10176)
		/// the linker doesn't create the object and then crashes.
		/// When we register a DependecyService in iOS this is not fix the issue. (iOS setup file)
		/// The only way I found was to request the service (DependecyService.Get<DummyClass>) in common code.
		/// </summary>
		public iOSDummyDependencyServiceFixClass()
		{
		}
	}
}

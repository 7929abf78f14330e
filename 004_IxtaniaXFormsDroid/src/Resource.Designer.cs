#pragma warning disable 1591

namespace Ixtania.XForms.Droid {
	
	
	/// <summary>
	///  Auto-generated. Contains definitions for all the resources in the Resources folder
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "12.2.4.160")]
	public partial class Resource {
		static Resource() {
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
	}
}

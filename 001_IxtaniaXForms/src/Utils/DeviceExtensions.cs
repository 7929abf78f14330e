/*
 * Picks page padding by platform: iOS always gets a 20-unit top inset, Android gets 25 only from
 * SDK level 21 up, and every other case gets none.
 */
using Xamarin.Forms;
using Ixtania.XForms.Data.Interfaces.Platform;

namespace Ixtania.XForms.Utils
{
	public static class DeviceExtensions
	{
		const int LOLLIPOP = 21;

		public static Thickness GetPaddingForOS ()
		{
			if (Device.OS == TargetPlatform.iOS) {
				return new Thickness (0, 20, 0, 0);
			} else if (Device.OS == TargetPlatform.Android && GetAndroidSDKVersion () >= LOLLIPOP) {
				return new Thickness (0, 25, 0, 0);
			} else {
				return new Thickness (0);
			}
		}

		static int GetAndroidSDKVersion ()
		{
			var service = DependencyService.Get<IPlatformService> ();

			return service.AndroidSDKVersion;
		}
	}
}

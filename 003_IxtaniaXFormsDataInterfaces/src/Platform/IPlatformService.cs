using System.Threading.Tasks;

namespace Ixtania.XForms.Data.Interfaces.Platform
{
    /// <summary>
    /// IPlatformService simply ensures that whatever adapter we have on a specific platform
    /// provides the required specification. 
    /// </summary>
    public interface IPlatformService
	{
		string AppVersion { get; }

		/// <summary>
		/// Gets the device UID.
		/// </summary>
		/// <returns>The device UID.</returns>
		Task<string> GetDeviceUid();

		/// <summary>
		/// Gets the android OSversion.
		/// </summary>
		/// <returns>The android OSversion.</returns>
		int AndroidSDKVersion { get; }

		/// <summary>
		/// Gets the device orientation
		/// </summary>
		DeviceOrientation GetOrientation();
	}
}

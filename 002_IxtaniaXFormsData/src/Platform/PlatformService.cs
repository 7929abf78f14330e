using Ixtania.XForms.Data.Interfaces.Platform;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Ixtania.XForms.Data.Platform
{
		/// <summary>
		/// 
		/// Platform service.
		/// 
		/// Make basic device calls agnostically.
		/// 
		/// </summary>
		public class PlatformService : IPlatformService
		{
				/// <summary>
				/// Gets or sets the version of the app.
				/// </summary>
				/// <value>The version of the app.</value>
				public string AppVersion { get; set; }

				/// <summary>
				/// Gets the device unique I.
				/// </summary>
				/// <returns>The device unique I.</returns>
				public Task<string> GetDeviceUid ()
				{
						// Resolves the platform implementation again on every call.
						return DependencyService.Get<IPlatformService> ().GetDeviceUid ();
				}

				public int AndroidSDKVersion { get; }

				/// <summary>
				/// Initializes a new instance of the PlatformService class and sets
				/// the version of the app for e-mails and debugging purposes.
				/// </summary>
				public PlatformService ()
				{
						// AppVersion is copied once at construction. Later changes on the platform
						// side are not seen.
						AppVersion = DependencyService.Get<IPlatformService> ().AppVersion;
				}

				public DeviceOrientation GetOrientation ()
				{
						return DependencyService.Get<IPlatformService> ().GetOrientation ();
				}
		}
}

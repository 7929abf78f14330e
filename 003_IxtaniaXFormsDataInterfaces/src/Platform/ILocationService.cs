using System.Threading.Tasks;

namespace Ixtania.XForms.Data.Interfaces.Platform
{
	/// <summary>
	/// Location service: get the device location using the device's GPS, positioning, etc
	/// </summary>
	public interface ILocationService
	{
		/// <summary>
		/// Reflects the outcome of the last location request.
		/// </summary>
		LocationRequestStatus RequestStatus { get; }
		Task<Location> GetMyLocationAsync();
		Task<Location> GetFromLocationNameAsync(string locationName);
	}
}

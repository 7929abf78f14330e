/*
 * Place with a description and coordinates, compared by value: equal description and exactly equal
 * latitude and longitude.
 */
namespace Ixtania.XForms.Data.Interfaces.Platform
{
	public class Location
	{
		/// <summary>
		/// Defaults to an empty description at 0,0.
		/// </summary>
		public Location ()
		{
			Description = string.Empty;
			Latitude = 0.0;
			Longitude = 0.0;

		}

		public Location (string description, double latitude, double longitude)
		{
			Description = description;
			Latitude = latitude;
			Longitude = longitude;
		}

		public string Description { get; set; }
		public double Latitude { get; set; }
		public double Longitude{ get; set; }
		public override bool Equals (object obj)
		{
			if (obj is Location) {
				var lc = (Location)obj;
				// Coordinates are compared with exact double equality, so values differing in the
				// last bit are unequal.
				return Description == lc.Description && Latitude == lc.Latitude && Longitude == lc.Longitude;
			}
			return false;
		}
		public override int GetHashCode()
		{
			// A null Description, which the constructor taking a description allows, hashes as 0.
			return (Description?.GetHashCode() ?? 0) ^ Latitude.GetHashCode() ^ Longitude.GetHashCode();
		}
	}
}

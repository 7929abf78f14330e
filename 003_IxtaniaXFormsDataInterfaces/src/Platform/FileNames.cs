/*
 * Holds the name of the directory used for stored images.
 */
namespace Ixtania.XForms.Data.Interfaces.Platform
{
	public static class FileNames
	{
		#region Constants

		public const string ImagesDirectory = "images";

		#endregion
	}
}

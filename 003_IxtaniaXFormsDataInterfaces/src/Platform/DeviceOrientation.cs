/*
 * Lists the orientations that IPlatformService.GetOrientation returns; Undefined is the default
 * because it is the first value.
 */
namespace Ixtania.XForms.Data.Interfaces.Platform
{
	public enum DeviceOrientation
	{
		Undefined,
		Landscape,
		Portrait
	}
}

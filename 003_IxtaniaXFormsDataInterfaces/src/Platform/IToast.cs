/*
 * Declares showing a text toast for either a short or a long duration.
 */
namespace Ixtania.XForms.Data.Interfaces.Platform
{
	public interface IToast
	{
		void ToastForTextShortDuration(string text);
		void ToastForTextLongDuration(string text);
	}
}

/*
 * Computes width-to-height ratios for views and elements and reports landscape when that ratio
 * exceeds 1; the ratio is 0 until both sizes are positive, and the View overloads mirror the
 * VisualElement ones.
 */
using Xamarin.Forms;

namespace Ixtania.XForms.Utils
{
	public static class FormsExtensions
	{
		public static double GetAspect(this View view)
		{
			if (view.Width > 0 && view.Height > 0)
			{
				return view.Width / view.Height;
			}
			else
			{
				return 0;
			}
		}

		public static bool IsLandscape(this View view)
		{
			// A square view (ratio 1) and an unmeasured view (ratio 0) both count as not
			// landscape.
			return view.GetAspect() - 1 > 0;
		}

		public static double GetAspect (this VisualElement element)
		{
			if (element.Width > 0 && element.Height > 0)
			{
				return element.Width / element.Height;
			}
			else
			{
				return 0;
			}
		}

		public static bool IsLandscape (this VisualElement element)
		{
			return element.GetAspect() - 1 > 0;
		}
	}
}

using Ixtania.XForms.Droid.Renderers;
using Ixtania.XForms.Pages.Company;
using SlideOverKit;
using SlideOverKit.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(CompanyMasterPage), typeof(SlideMenuPageRenderer))]
namespace Ixtania.XForms.Droid.Renderers
{
    /// <summary>
    /// The page renderer that SlideOverKit asks of the platform for its menu container pages.
    /// </summary>
    public class SlideMenuPageRenderer : PageRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Page> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement is IMenuContainerPage page)
            {
                new SlideOverKitDroidHandler().Init(page);
            }
        }
    }
}

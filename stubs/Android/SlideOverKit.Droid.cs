// Stand-in of SlideOverKit's Android part: the handler that a page renderer of the app hands its
// menu container page to. It gives the page its show and hide actions, which put the page's slide
// menu over it or take it away, and reports the menu's visibility to the page.
using SlideOverKit;
using Xamarin.Forms;

namespace SlideOverKit.Droid
{
    public class SlideOverKitDroidHandler
    {
        public void Init(IMenuContainerPage page)
        {
            page.ShowMenuAction = () => Show(page, true);
            page.HideMenuAction = () => Show(page, false);
        }

        private static void Show(IMenuContainerPage page, bool visible)
        {
            var menu = page.SlideMenu;
            if (menu == null)
            {
                return;
            }
            menu.Parent = (Element)page;
            menu.IsVisible = visible;
            page.VisibilityChanged?.Invoke(visible);
        }
    }
}

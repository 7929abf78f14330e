/*
 * Returns logo images built from ImageNames on each property read, with no caching, so every
 * access creates a new file-based ImageSource.
 */
using Xamarin.Forms;

namespace Ixtania.XForms.Statics
{
    public static class ImagesProvider
    {
        private static ImageSource bigLogo;
        private static ImageSource smallLogo;

        public static ImageSource BigLogo
        {
            get { return LoadLogo(SizeLogo.BIG); }
        }

        public static ImageSource SmallLogo
        {
            get { return LoadLogo(SizeLogo.SMALL); }
        }

        public static ImageSource MenuLogo
        {
            get { return LoadLogo(SizeLogo.MENU); }
        }

        private static ImageSource LoadLogo(SizeLogo size)
        {
            // MENU picks the menu logo; BIG, SMALL and any other size all fall through to
            // LOGO_APP.
            if (size == SizeLogo.MENU)
            {
                return ImageSource.FromFile(ImageNames.LOGO_MENU);
            }
            return ImageSource.FromFile(ImageNames.LOGO_APP);
        }
    }
}

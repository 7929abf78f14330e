/*
 * Declares two callback shapes: one takes no arguments, the other takes a url string.
 */
namespace Ixtania.XForms.Pages.Utils
{
    public delegate void NavigateBackDelegate();
    public delegate void UrlChangingDelegate(string url);  
}

// Stand-in for SlideOverKit, which NuGet does not serve: the menu view that a page slides over
// itself, and the page contract. The platform part (a page renderer) gives the page its show and
// hide actions and reports the menu's visibility.
using System;
using Xamarin.Forms;

namespace SlideOverKit
{
    public enum MenuOrientation
    {
        LeftToRight,
        RightToLeft,
        TopToBottom,
        BottomToTop
    }

    public class SlideMenuView : ContentView
    {
        public bool IsFullScreen { get; set; }
        public MenuOrientation MenuOrientations { get; set; }
        public Color BackgroundViewColor { get; set; }
        public int AnimationDurationMillisecond { get; set; }
    }

    public interface IMenuContainerPage
    {
        SlideMenuView SlideMenu { get; set; }
        Action ShowMenuAction { get; set; }
        Action HideMenuAction { get; set; }
        Action<bool> VisibilityChanged { get; set; }
    }
}

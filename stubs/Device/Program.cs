// Stand-in of the phone, the host's part and no more: it starts the app as Android does (the
// launcher activity of the Android part, created and OnCreate called on the main thread), and
// prints the screen that the app shows, as text.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android;
using Android.App;
using Android.Content;
using SlideOverKit;
using Xamarin.Forms;

namespace Ixtania.Device
{
    public static class Phone
    {
        public static void Main(string[] args)
        {
            var instrumentation = new Instrumentation();
            Launch(instrumentation);
            WaitForQuiet(instrumentation, TimeSpan.FromSeconds(10));
            string screen = null;
            instrumentation.RunOnMainSync(() => screen = Screen());
            Console.WriteLine(screen);
            foreach (var toast in Emulator.Toasts)
            {
                Console.WriteLine("(toast) " + toast.Text);
            }
        }

        /// <summary>
        /// Starts the launcher activity of the Android part, as the launcher does.
        /// </summary>
        public static Activity Launch(Instrumentation instrumentation)
        {
            var app = Assembly.Load("Ixtania.XForms.Droid");
            return instrumentation.StartActivitySync(new Intent(null, Instrumentation.LauncherActivity(app)));
        }

        /// <summary>
        /// Waits until the main thread has stayed idle for a while (half a second unless told), or
        /// for the time given.
        /// </summary>
        public static void WaitForQuiet(Instrumentation instrumentation, TimeSpan limit, int quietMilliseconds = 500)
        {
            var end = DateTime.UtcNow + limit;
            var quietSince = DateTime.UtcNow;
            while (DateTime.UtcNow < end && DateTime.UtcNow - quietSince < TimeSpan.FromMilliseconds(quietMilliseconds))
            {
                Thread.Sleep(20);
                if (!Android.OS.Looper.MainLooper.IsIdle)
                {
                    quietSince = DateTime.UtcNow;
                }
            }
        }

        /// <summary>
        /// The screen as text: the page on top (a modal one, else the main page's shown page), its
        /// title and toolbar, then what it shows, one line per text, button or field.
        /// </summary>
        public static string Screen()
        {
            var main = Xamarin.Forms.Application.Current.MainPage;
            var lines = new List<string>();
            Describe(main.Navigation.ModalStack.LastOrDefault() ?? main, 0, lines);
            return string.Join(Environment.NewLine, lines);
        }

        private static void Describe(Element element, int depth, List<string> lines)
        {
            if (element is VisualElement visual && (!visual.IsVisible || visual.Opacity == 0))
            {
                return;
            }
            var indent = new string(' ', depth * 2);
            string line = null;
            switch (element)
            {
                case Page page:
                    if (!string.IsNullOrEmpty(page.Title))
                    {
                        line = "== " + page.Title + " ==";
                    }
                    foreach (var item in page.ToolbarItems)
                    {
                        lines.Add(indent + "(" + item.Text + ")");
                    }
                    break;
                case Label label:
                    line = label.FormattedText?.ToString() ?? label.Text;
                    break;
                case Button button:
                    line = "[" + button.Text + "]";
                    break;
                case RadioButton radio:
                    line = (radio.IsChecked ? "(o) " : "( ) ") + radio.Content;
                    break;
                case InputView input:
                    var text = (input as Entry)?.Text ?? (input as Editor)?.Text ?? (input as SearchBar)?.Text;
                    line = "<" + (string.IsNullOrEmpty(text) ? (input as Entry)?.Placeholder ?? (input as SearchBar)?.Placeholder : text) + ">";
                    break;
            }
            if (!string.IsNullOrEmpty(line))
            {
                lines.Add(indent + line);
                depth++;
            }
            foreach (var child in Shown(element))
            {
                Describe(child, depth, lines);
            }
        }

        /// <summary>
        /// What an element shows: a navigation or tabbed page its current page, a flyout its detail
        /// (and its menu while presented), a list its first rows, a menu container its open menu.
        /// </summary>
        public static IEnumerable<Element> Shown(Element element)
        {
            switch (element)
            {
                case NavigationPage navigation:
                    return new[] { navigation.CurrentPage };
                case MasterDetailPage masterDetail:
                    return masterDetail.IsPresented ? new[] { masterDetail.Master, masterDetail.Detail } : new[] { masterDetail.Detail };
                case TabbedPage tabbed:
                    return new[] { tabbed.CurrentPage };
                case ListView list:
                    var count = list.ItemsSource?.Cast<object>().Count() ?? 0;
                    return Enumerable.Range(0, Math.Min(count, 10)).Select(i => list.TemplatedItems[i]).OfType<ViewCell>().Select(x => x.View);
                default:
                    var children = ((IElementController)element).LogicalChildren.ToList();
                    if (element is IMenuContainerPage menuPage && menuPage.SlideMenu != null && menuPage.SlideMenu.Parent == element)
                    {
                        children.Insert(0, menuPage.SlideMenu);
                    }
                    return children;
            }
        }
    }
}

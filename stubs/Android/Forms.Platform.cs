// Stand-in of Xamarin.Forms' Android platform: Forms.Init installs headless platform services
// (the main looper as the main thread, the app's assemblies, a ticker and timers so that
// animations run to their end, opened URIs as intents) and registers the exported renderers;
// LoadApplication shows the app's pages (their alerts as dialogs) and gives the elements on screen
// the renderers exported for them, with the base renderers' work (native controls kept in step
// with their elements, toolbar, tabs, scroll container).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android;
using Android.Content;
using Android.OS;
using Android.Support.V7.App;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using AlertDialog = Android.App.AlertDialog;
using AppCompatButton = Android.Support.V7.Widget.AppCompatButton;
using AppResources = Android.Views.AppResources;
using AView = Android.Views.View;
using AViewGroup = Android.Views.ViewGroup;
using Drawable = Android.Graphics.Drawables.Drawable;
using InputTypes = Android.Text.InputTypes;
using LayoutInflater = Android.Views.LayoutInflater;
using TabLayout = Android.Support.Design.Widget.TabLayout;
using Toolbar = Android.Support.V7.Widget.Toolbar;
using ViewPager = Android.Support.V4.View.ViewPager;

[assembly: Xamarin.Forms.Dependency(typeof(Xamarin.Forms.Platform.Android.SystemResourcesProvider))]

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static Context Context { get; private set; }

        public static bool IsInitialized { get; private set; }

        /// <summary>
        /// Called by the activity on the main thread, which becomes the Forms main thread.
        /// </summary>
        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            if (IsInitialized)
            {
                return;
            }
            Device.PlatformServices = new AndroidPlatformServices(activity.GetType().Assembly);
            Device.Info = new AndroidDeviceInfo();
            // The idiom is always Phone in this stub, whereas Xamarin.Forms chooses Tablet on a
            // device whose smallest screen width is at least 600 dp.
            Device.SetIdiom(TargetIdiom.Phone);
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
            IsInitialized = true;
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class SystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            // The dictionary is always empty in this stub, so style keys such as
            // Device.Styles.TitleStyleKey are not found; Xamarin.Forms fills it with the
            // platform's text styles.
            return new ResourceDictionary();
        }
    }

    internal class AndroidDeviceInfo : DeviceInfo
    {
        private static double Density => Emulator.DensityDpi / 160.0;
        public override Size PixelScreenSize => new Size(Emulator.WidthPixels, Emulator.HeightPixels);
        public override Size ScaledScreenSize => new Size(Emulator.WidthPixels / Density, Emulator.HeightPixels / Density);
        public override double ScalingFactor => Density;
    }

    internal class AndroidPlatformServices : IPlatformServices
    {
        private static readonly HttpClient http = new HttpClient();
        private readonly Assembly app;
        private Assembly[] assemblies;

        public AndroidPlatformServices(Assembly app)
        {
            this.app = app;
        }

        public bool IsInvokeRequired => !Looper.MainLooper.IsCurrentThread;

        public string RuntimePlatform => Device.Android;

        /// <summary>
        /// Always Light in this stub; Xamarin.Forms reports Dark when the device's night mode is
        /// on.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action)
        {
            new Handler(Looper.MainLooper).Post(action);
        }

        public Ticker CreateTicker()
        {
            return new LooperTicker();
        }

        /// <summary>
        /// The app's assembly and those it uses, this platform's included.
        /// </summary>
        public Assembly[] GetAssemblies()
        {
            if (assemblies == null)
            {
                var found = new Dictionary<string, Assembly>();
                void Add(Assembly assembly)
                {
                    if (found.ContainsKey(assembly.FullName))
                    {
                        return;
                    }
                    found[assembly.FullName] = assembly;
                    foreach (var reference in assembly.GetReferencedAssemblies())
                    {
                        try
                        {
                            Add(Assembly.Load(reference));
                        }
                        catch (FileNotFoundException)
                        {
                        }
                    }
                }
                Add(app);
                Add(typeof(AndroidPlatformServices).Assembly);
                assemblies = found.Values.ToArray();
            }
            return assemblies;
        }

        public string GetHash(string input)
        {
            return GetMD5Hash(input);
        }

        public string GetMD5Hash(string input)
        {
            return string.Concat(MD5.HashData(Encoding.UTF8.GetBytes(input)).Select(x => x.ToString("x2")));
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            // targetElementType and useOldSizes are ignored in this stub, so each size maps to one
            // fixed number for every element, with 14 for Default and Body. Xamarin.Forms uses
            // useOldSizes to choose between two sets of sizes.
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 12;
                case NamedSize.Medium: return 16;
                case NamedSize.Large: return 20;
                case NamedSize.Title: return 24;
                case NamedSize.Subtitle: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Header: return 96;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name)
        {
            return Color.Default;
        }

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            return http.GetStreamAsync(uri, cancellationToken);
        }

        public IIsolatedStorageFile GetUserStoreForApplication()
        {
            return new IsolatedStorage();
        }

        /// <summary>
        /// Opens the URI as Android does, with a VIEW intent, which the device records.
        /// </summary>
        public void OpenUriAction(Uri uri)
        {
            Forms.Context.StartActivity(new Intent(Intent.ActionView, global::Android.Net.Uri.Parse(uri.ToString())));
        }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => BeginInvokeOnMainThread(() =>
            {
                if (!callback())
                {
                    timer.Dispose();
                }
            }), null, interval, interval);
        }

        public void QuitApplication()
        {
        }

        /// <summary>
        /// Native views measure their text, or are 40 units square.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            // Sizes are estimated from text in this stub rather than by measuring the native view,
            // as Xamarin.Forms does. The label's or button's text, or else an input's placeholder,
            // gives 8 units per character plus 16, capped at the width constraint, and the height
            // is always 40. The height constraint is ignored. "Hello" gives 56 by 40, and no text
            // gives 40 by 40.
            var text = (view as Label)?.Text ?? (view as Button)?.Text ?? (view as InputView)?.Placeholder;
            var size = text == null ? new Size(40, 40) : new Size(Math.Min(widthConstraint, 8 * text.Length + 16), 40);
            return new SizeRequest(size);
        }

        private class LooperTicker : Ticker
        {
            private Timer timer;

            protected override void EnableTimer()
            {
                timer = new Timer(_ => new Handler(Looper.MainLooper).Post(() => SendSignals()), null, 16, 16);
            }

            protected override void DisableTimer()
            {
                timer?.Dispose();
                timer = null;
            }
        }

        private class IsolatedStorage : IIsolatedStorageFile
        {
            private static string Full(string path) => Path.Combine(Emulator.DataDirectory, "files", path);

            public Task CreateDirectoryAsync(string path)
            {
                Directory.CreateDirectory(Full(path));
                return Task.CompletedTask;
            }

            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Full(path)));
                return Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
            }
        }
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    public class VisualElementChangedEventArgs : ElementChangedEventArgs<VisualElement>
    {
        public VisualElementChangedEventArgs(VisualElement oldElement, VisualElement newElement) : base(oldElement, newElement)
        {
        }
    }

    public interface IVisualElementRenderer
    {
        VisualElement Element { get; }
        AViewGroup ViewGroup { get; }
        void SetElement(VisualElement element);
        void UpdateLayout();
    }

    public class FormsViewGroup : AViewGroup
    {
        public FormsViewGroup(Context context) : base(context)
        {
        }
    }

    public class FormsEditText : EditText
    {
        public FormsEditText(Context context) : base(context)
        {
        }
    }

    public class FormsTextView : TextView
    {
        public FormsTextView(Context context) : base(context)
        {
        }
    }

    public abstract class VisualElementRenderer<TElement> : FormsViewGroup, IVisualElementRenderer, IRegisterable where TElement : VisualElement
    {
        protected VisualElementRenderer(Context context) : base(context)
        {
        }

        [Obsolete("Use the constructor with a context")]
        protected VisualElementRenderer() : this(Forms.Context)
        {
        }

        public TElement Element { get; private set; }

        VisualElement IVisualElementRenderer.Element => Element;

        public AViewGroup ViewGroup => this;

        public void SetElement(VisualElement element)
        {
            var old = Element;
            if (old != null)
            {
                old.PropertyChanged -= ElementPropertyChanged;
                old.SizeChanged -= ElementSizeChanged;
            }
            Element = (TElement)element;
            Element.PropertyChanged += ElementPropertyChanged;
            Element.SizeChanged += ElementSizeChanged;
            OnElementChanged(new ElementChangedEventArgs<TElement>(old, Element));
        }

        /// <summary>
        /// Lays the native view out at the element's size, in pixels.
        /// </summary>
        public void UpdateLayout()
        {
            var density = Emulator.DensityDpi / 160.0;
            // The view is always placed at 0,0 in this stub, ignoring the element's X and Y, where
            // Xamarin.Forms lays it out at the element's bounds. Units become pixels at DensityDpi
            // / 160, so a 100 by 50 element at 320 dpi becomes 200 by 100 pixels.
            Layout(0, 0, (int)(Math.Max(Element.Width, 0) * density), (int)(Math.Max(Element.Height, 0) * density));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e)
        {
        }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        private void ElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnElementPropertyChanged(sender, e);
        }

        private void ElementSizeChanged(object sender, EventArgs e)
        {
            UpdateLayout();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && Element != null)
            {
                Element.PropertyChanged -= ElementPropertyChanged;
                Element.SizeChanged -= ElementSizeChanged;
            }
            base.Dispose(disposing);
        }
    }

    public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView> where TView : View where TNativeView : AView
    {
        protected ViewRenderer(Context context) : base(context)
        {
        }

        [Obsolete("Use the constructor with a context")]
        protected ViewRenderer()
        {
        }

        public TNativeView Control { get; private set; }

        protected void SetNativeControl(TNativeView control)
        {
            Control = control;
            RemoveAllViews();
            AddView(control);
        }
    }

    public class PageRenderer : VisualElementRenderer<Page>
    {
        public PageRenderer(Context context) : base(context)
        {
        }

        [Obsolete("Use the constructor with a context")]
        public PageRenderer()
        {
        }
    }

    /// <summary>
    /// Shows a Label's text on a text view.
    /// </summary>
    public class LabelRenderer : ViewRenderer<Label, TextView>
    {
        /// <summary>
        /// Only this parameterless constructor exists in this stub, so Platform.Render builds the
        /// renderer with Forms.Context; Xamarin.Forms also has LabelRenderer(Context).
        /// </summary>
        [Obsolete("Use the constructor with a context")]
        public LabelRenderer()
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);
            if (Control == null)
            {
                SetNativeControl(new FormsTextView(Context));
            }
            // Only Text is copied in this stub; the Xamarin.Forms renderer also applies the
            // label's text color, font, alignment and formatted text.
            Control.Text = e.NewElement?.Text;
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == Label.TextProperty.PropertyName)
            {
                Control.Text = Element.Text;
            }
        }
    }

    /// <summary>
    /// Shows a Button's text on an AppCompat button.
    /// </summary>
    public class ButtonRenderer : ViewRenderer<Button, AppCompatButton>
    {
        /// <summary>
        /// As with LabelRenderer, this stub has no constructor taking a Context, unlike
        /// Xamarin.Forms, so Platform.Render uses this one.
        /// </summary>
        [Obsolete("Use the constructor with a context")]
        public ButtonRenderer()
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
        {
            base.OnElementChanged(e);
            if (Control == null)
            {
                SetNativeControl(new AppCompatButton(Context));
            }
            // Only Text is copied in this stub; the Xamarin.Forms renderer also applies the
            // button's colors, font, border and image.
            Control.Text = e.NewElement?.Text;
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == Button.TextProperty.PropertyName)
            {
                Control.Text = Element.Text;
            }
        }
    }

    /// <summary>
    /// Keeps an Entry's text and its edit text's in step; the keyboard's action completes the
    /// entry.
    /// </summary>
    public class EntryRenderer : ViewRenderer<Entry, FormsEditText>
    {
        /// <summary>
        /// There is no constructor taking a Context in this stub, unlike Xamarin.Forms, so
        /// Platform.Render uses this one.
        /// </summary>
        [Obsolete("Use the constructor with a context")]
        public EntryRenderer()
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);
            if (Control == null)
            {
                var editText = new FormsEditText(Context);
                editText.SetOnEditorActionListener(action =>
                {
                    Element?.SendCompleted();
                    return true;
                });
                editText.TextChanged += (s, args) => ((IElementController)Element)?.SetValueFromRenderer(Entry.TextProperty, args.NewTextValue);
                SetNativeControl(editText);
            }
            Control.Text = e.NewElement?.Text;
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == Entry.TextProperty.PropertyName)
            {
                Control.Text = Element.Text;
            }
        }
    }

    /// <summary>
    /// Keeps an Editor's text and its edit text's in step.
    /// </summary>
    public class EditorRenderer : ViewRenderer<Editor, FormsEditText>
    {
        /// <summary>
        /// There is no constructor taking a Context in this stub, unlike Xamarin.Forms, so
        /// Platform.Render uses this one.
        /// </summary>
        [Obsolete("Use the constructor with a context")]
        public EditorRenderer()
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
        {
            base.OnElementChanged(e);
            if (Control == null)
            {
                var editText = new FormsEditText(Context) { InputType = InputTypes.ClassText | InputTypes.TextFlagMultiLine };
                editText.TextChanged += (s, args) => ((IElementController)Element)?.SetValueFromRenderer(Editor.TextProperty, editText.Text);
                SetNativeControl(editText);
            }
            Control.Text = e.NewElement?.Text;
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == Editor.TextProperty.PropertyName && Control.Text != Element.Text)
            {
                Control.Text = Element.Text;
            }
        }
    }

    /// <summary>
    /// A scroll view: its content sits in one container child.
    /// </summary>
    public class ScrollViewRenderer : FormsViewGroup, IVisualElementRenderer, IRegisterable
    {
        public ScrollViewRenderer(Context context) : base(context)
        {
        }

        [Obsolete("Use the constructor with a context")]
        public ScrollViewRenderer() : this(Forms.Context)
        {
        }

        public VisualElement Element { get; private set; }

        public AViewGroup ViewGroup => this;

        public void SetElement(VisualElement element)
        {
            var old = Element;
            Element = element;
            if (ChildCount == 0)
            {
                AddView(new FormsViewGroup(Context));
            }
            OnElementChanged(new VisualElementChangedEventArgs(old, element));
        }

        public void UpdateLayout()
        {
            var density = Emulator.DensityDpi / 160.0;
            Layout(0, 0, (int)(Math.Max(Element.Width, 0) * density), (int)(Math.Max(Element.Height, 0) * density));
        }

        protected virtual void OnElementChanged(VisualElementChangedEventArgs e)
        {
        }
    }

    public class FormsAppCompatActivity : AppCompatActivity
    {
        /// <summary>
        /// The layout of the navigation bar, whose toolbar the navigation pages show.
        /// </summary>
        public static int ToolbarResource { get; set; }

        public Platform Platform { get; private set; }

        /// <summary>
        /// Starts the app and shows its main page, with the renderers of what is on screen; the
        /// pages' alerts show as dialogs, whose buttons give the alert's answer.
        /// </summary>
        protected void LoadApplication(Application application)
        {
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, alert) =>
            {
                var dialog = new AlertDialog.Builder(this).SetTitle(alert.Title).SetMessage(alert.Message);
                if (alert.Accept != null)
                {
                    dialog.SetPositiveButton(alert.Accept, (s, e) => alert.SetResult(true));
                }
                if (alert.Cancel != null)
                {
                    dialog.SetNegativeButton(alert.Cancel, (s, e) => alert.SetResult(false));
                }
                dialog.Show();
            });
            Application.SetCurrentApplication(application);
            Platform = new Platform(this, application);
            application.SendStart();
        }

        public override void OnBackPressed()
        {
            // The result is ignored in this stub, so an unhandled back press never closes the
            // activity; Xamarin.Forms calls the base OnBackPressed in that case.
            Platform.SendBackButtonPressed();
        }
    }

    /// <summary>
    /// The screen: lays the app's shown page out at the screen's size and gives each element in it
    /// the renderer exported for its type, once. Elements take the focus they ask for; lists show
    /// the rows they are scrolled to.
    /// </summary>
    public class Platform
    {
        private static readonly ConditionalWeakTable<VisualElement, IVisualElementRenderer> renderers = new ConditionalWeakTable<VisualElement, IVisualElementRenderer>();
        private static readonly ConditionalWeakTable<ListView, object> lists = new ConditionalWeakTable<ListView, object>();
        private static readonly ConditionalWeakTable<VisualElement, object> focusable = new ConditionalWeakTable<VisualElement, object>();
        private VisualElement focused;
        private readonly Context context;
        private readonly Application application;
        private bool refreshPosted;

        public Platform(Context context, Application application)
        {
            this.context = context;
            this.application = application;
            application.PropertyChanged += (s, e) => PostRefresh();
            application.DescendantAdded += (s, e) => PostRefresh();
            application.ModalPushed += (s, e) => PostRefresh();
            application.ModalPopped += (s, e) => PostRefresh();
            Refresh();
        }

        /// <summary>
        /// The page on screen: the top modal page, else the main page.
        /// </summary>
        public Page Page => application.MainPage?.Navigation.ModalStack.LastOrDefault() ?? application.MainPage;

        /// <summary>
        /// The back key goes to the page on top; a modal page that does not handle it is closed.
        /// </summary>
        public bool SendBackButtonPressed()
        {
            var modal = application.MainPage.Navigation.ModalStack.LastOrDefault();
            if (modal == null)
            {
                return application.MainPage.SendBackButtonPressed();
            }
            if (!modal.SendBackButtonPressed())
            {
                application.MainPage.Navigation.PopModalAsync();
            }
            return true;
        }

        public static IVisualElementRenderer GetRenderer(VisualElement element)
        {
            return renderers.TryGetValue(element, out var renderer) ? renderer : null;
        }

        private void PostRefresh()
        {
            if (!refreshPosted)
            {
                refreshPosted = true;
                Device.BeginInvokeOnMainThread(Refresh);
            }
        }

        private void Refresh()
        {
            refreshPosted = false;
            var screen = Device.Info.ScaledScreenSize;
            foreach (var page in new[] { application.MainPage }.Concat(application.MainPage?.Navigation.ModalStack ?? new Page[0]).Where(x => x != null))
            {
                page.Layout(new Rectangle(0, 0, screen.Width, screen.Height));
                Render(page);
            }
        }

        private void Render(Element element)
        {
            if (element is VisualElement visual && !renderers.TryGetValue(visual, out _))
            {
                var type = Registrar.Registered.GetHandlerTypeForObject(visual);
                // An element whose type has no exported renderer gets none in this stub and is
                // only visited for focus, lists and its children; Xamarin.Forms gives such an
                // element a default renderer.
                if (type != null && typeof(IVisualElementRenderer).IsAssignableFrom(type))
                {
                    var renderer = (IVisualElementRenderer)(type.GetConstructor(new[] { typeof(Context) }) != null
                        ? Activator.CreateInstance(type, context)
                        : Activator.CreateInstance(type));
                    renderers.Add(visual, renderer);
                    renderer.SetElement(visual);
                    renderer.UpdateLayout();
                }
            }
            if (element is VisualElement view && !focusable.TryGetValue(view, out _))
            {
                view.IsPlatformEnabled = true;
                focusable.Add(view, null);
                view.FocusChangeRequested += (s, e) => Focus(view, e);
            }
            if (element is ListView list && !lists.TryGetValue(list, out _))
            {
                lists.Add(list, null);
                list.ScrollToRequested += (s, e) => ShowRow(list, ((ITemplatedItemsListScrollToRequestedEventArgs)e).Item);
            }
            foreach (var child in ((IElementController)element).LogicalChildren.ToList())
            {
                Render(child);
            }
        }

        /// <summary>
        /// One element at a time has the focus: the one that asked for it last.
        /// </summary>
        private void Focus(VisualElement element, VisualElement.FocusRequestArgs request)
        {
            request.Result = true;
            if (request.Focus && focused != null && focused != element)
            {
                ((IVisualElementController)focused).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
            }
            focused = request.Focus ? element : focused == element ? null : focused;
            ((IVisualElementController)element).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, request.Focus);
        }

        /// <summary>
        /// Scrolls a list to an item: its row appears.
        /// </summary>
        private static void ShowRow(ListView list, object item)
        {
            var items = list.ItemsSource?.Cast<object>().ToList() ?? new List<object>();
            var index = items.IndexOf(item);
            if (index >= 0)
            {
                list.SendCellAppearing(list.TemplatedItems[index]);
            }
        }
    }
}

namespace Xamarin.Forms.Platform.Android.AppCompat
{
    /// <summary>
    /// Tabs for the pages of a tabbed page, over the pager that shows them.
    /// </summary>
    public class TabbedPageRenderer : VisualElementRenderer<TabbedPage>
    {
        private bool useAnimations = true;
        private TabLayout tabLayout;

        public TabbedPageRenderer(Context context) : base(context)
        {
        }

        [Obsolete("Use the constructor with a context")]
        public TabbedPageRenderer()
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<TabbedPage> e)
        {
            base.OnElementChanged(e);
            if (tabLayout == null)
            {
                tabLayout = new TabLayout(Context);
                AddView(new ViewPager(Context));
                AddView(tabLayout);
            }
            if (e.OldElement != null)
            {
                e.OldElement.PagesChanged -= PagesChanged;
            }
            e.NewElement.PagesChanged += PagesChanged;
            UpdateTabs();
        }

        private void PagesChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateTabs();
        }

        private void UpdateTabs()
        {
            tabLayout.RemoveAllTabs();
            foreach (var page in Element.Children)
            {
                var tab = tabLayout.NewTab();
                tab.Text = page.Title;
                var id = page.IconImageSource is FileImageSource file ? AppResources.Drawable(Context, file.File) : 0;
                tab.Icon = id == 0 ? null : new Drawable(id);
                tabLayout.AddTab(tab);
            }
        }

        /// <summary>
        /// The tab bar, 48 units high, over the pager.
        /// </summary>
        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            var bar = (int)(48 * Emulator.DensityDpi / 160.0);
            tabLayout.Layout(0, 0, r - l, bar);
            GetChildAt(0).Layout(0, bar, r - l, b - t);
            base.OnLayout(changed, l, t, r, b);
        }
    }

    /// <summary>
    /// The navigation bar's toolbar, with the back arrow while there is a page to go back to.
    /// </summary>
    public class NavigationPageRenderer : VisualElementRenderer<NavigationPage>
    {
        private Toolbar toolbar;

        public NavigationPageRenderer(Context context) : base(context)
        {
        }

        [Obsolete("Use the constructor with a context")]
        public NavigationPageRenderer()
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<NavigationPage> e)
        {
            base.OnElementChanged(e);
            if (toolbar == null)
            {
                toolbar = FormsAppCompatActivity.ToolbarResource != 0
                    ? (Toolbar)new LayoutInflater(Context).Inflate(FormsAppCompatActivity.ToolbarResource, null)
                    : new Toolbar(Context);
                AddView(toolbar);
            }
            if (e.OldElement != null)
            {
                e.OldElement.Pushed -= StackChanged;
                e.OldElement.Popped -= StackChanged;
                e.OldElement.PoppedToRoot -= StackChanged;
            }
            e.NewElement.Pushed += StackChanged;
            e.NewElement.Popped += StackChanged;
            e.NewElement.PoppedToRoot += StackChanged;
            UpdateToolbar();
        }

        private void StackChanged(object sender, NavigationEventArgs e)
        {
            UpdateToolbar();
            UpdateLayout();
        }

        private void UpdateToolbar()
        {
            bool back = Element.Navigation.NavigationStack.Count > 1 && NavigationPage.GetHasBackButton(Element.CurrentPage);
            toolbar.NavigationIcon = back ? new Drawable(0) : null;
        }
    }
}

namespace Android.Views
{
    /// <summary>
    /// The ids of the app's resources, read from its Resource class.
    /// </summary>
    internal static class AppResources
    {
        public static int Drawable(Content.Context context, string file)
        {
            var name = Path.GetFileNameWithoutExtension(file);
            var resource = context.GetType().Assembly.GetTypes().FirstOrDefault(x => x.Name == "Resource" && x.DeclaringType == null);
            var field = resource?.GetNestedType("Drawable")?.GetFields().FirstOrDefault(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));
            return field == null ? 0 : (int)field.GetRawConstantValue();
        }
    }
}

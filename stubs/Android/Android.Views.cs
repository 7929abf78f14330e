// Stand-in of Android.Views, Android.Widget, Android.Graphics and Android.Text: a headless view
// tree (padding, scale, scroll bars, layout and drawing passes), the widgets with the state and
// events apps use, layouts inflated from the app's Resources folder, toasts that the device
// records, and the window manager's display.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;

namespace Android.Graphics
{
    [Flags]
    public enum PaintFlags
    {
        AntiAlias = 1,
        UnderlineText = 8
    }

    public struct Color
    {
        public Color(int r, int g, int b, int a = 255)
        {
            R = (byte)r;
            G = (byte)g;
            B = (byte)b;
            A = (byte)a;
        }

        public byte A { get; }
        public byte R { get; }
        public byte G { get; }
        public byte B { get; }

        public static Color Transparent => new Color(0, 0, 0, 0);

        public static Color Argb(int alpha, int red, int green, int blue)
        {
            return new Color(red, green, blue, alpha);
        }
    }

    public class Paint : Java.Lang.Object
    {
        public Color Color { get; set; }
        public bool AntiAlias { get; set; }
    }

    /// <summary>
    /// Keeps what is drawn on it, in order, for the screen to show.
    /// </summary>
    public class Canvas : Java.Lang.Object
    {
        public List<string> Drawn { get; } = new List<string>();

        public void DrawCircle(float cx, float cy, float radius, Paint paint)
        {
            Drawn.Add($"circle {cx},{cy} r{radius} #{paint.Color.A:x2}{paint.Color.R:x2}{paint.Color.G:x2}{paint.Color.B:x2}");
        }

        public void DrawRect(float left, float top, float right, float bottom, Paint paint)
        {
            Drawn.Add($"rect {left},{top}-{right},{bottom} #{paint.Color.A:x2}{paint.Color.R:x2}{paint.Color.G:x2}{paint.Color.B:x2}");
        }
    }
}

namespace Android.Graphics.Drawables
{
    /// <summary>
    /// An image of the app's resources, by its id.
    /// </summary>
    public class Drawable : Java.Lang.Object
    {
        public Drawable(int resourceId)
        {
            ResourceId = resourceId;
        }

        public int ResourceId { get; }
    }
}

namespace Android.Text
{
    [Flags]
    public enum InputTypes
    {
        ClassText = 1,
        TextFlagMultiLine = 0x20000,
        TextFlagNoSuggestions = 0x80000
    }
}

namespace Android.Views
{
    [Flags]
    public enum GravityFlags
    {
        CenterHorizontal = 1,
        CenterVertical = 16,
        Center = 17
    }

    public enum ScrollbarStyles
    {
        InsideOverlay = 0,
        OutsideOverlay = 0x03000000
    }

    public enum SurfaceOrientation
    {
        Rotation0 = 0,
        Rotation90 = 1,
        Rotation180 = 2,
        Rotation270 = 3
    }

    public class View : Java.Lang.Object
    {
        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }
        public Content.Res.Resources Resources => Context.Resources;
        public int Id { get; set; }
        public float ScaleY { get; set; } = 1;
        public int MeasuredHeight { get; private set; }
        public int Width { get; private set; }
        public bool HorizontalScrollBarEnabled { get; set; } = true;
        public bool VerticalScrollBarEnabled { get; set; } = true;
        public ScrollbarStyles ScrollBarStyle { get; set; }
        public bool ScrollbarFadingEnabled { get; set; } = true;
        /// <summary>
        /// Always null in this stub, whereas Android gives the window's token once the view is
        /// attached. Because of this, HideSoftInputFromWindow called with it returns false.
        /// </summary>
        public IBinder WindowToken => null;
        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }
        public Color? BackgroundColor { get; private set; }

        public void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingTop = top;
            PaddingRight = right;
            PaddingBottom = bottom;
        }

        public void SetBackgroundColor(Color color)
        {
            BackgroundColor = color;
        }

        public virtual View FindViewById(int id)
        {
            return Id == id ? this : null;
        }

        public T FindViewById<T>(int id) where T : View
        {
            return FindViewById(id) as T;
        }

        /// <summary>
        /// Places the view and lays out its content.
        /// </summary>
        public void Layout(int left, int top, int right, int bottom)
        {
            Width = right - left;
            // MeasuredHeight is set by Layout here, since the stub has no measure pass; on Android
            // it comes from Measure, before layout.
            MeasuredHeight = bottom - top;
            OnLayout(true, left, top, right, bottom);
        }

        protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
        }

        public virtual void Draw(Canvas canvas)
        {
            OnDraw(canvas);
        }

        protected virtual void OnDraw(Canvas canvas)
        {
        }
    }

    public class ViewGroup : View
    {
        private readonly List<View> children = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public int ChildCount => children.Count;

        public View GetChildAt(int index)
        {
            return index >= 0 && index < children.Count ? children[index] : null;
        }

        public void AddView(View child)
        {
            children.Add(child);
        }

        public void RemoveAllViews()
        {
            children.Clear();
        }

        public override View FindViewById(int id)
        {
            return base.FindViewById(id) ?? children.Select(x => x.FindViewById(id)).FirstOrDefault(x => x != null);
        }

        public override void Draw(Canvas canvas)
        {
            base.Draw(canvas);
            foreach (var child in children)
            {
                child.Draw(canvas);
            }
        }
    }

    /// <summary>
    /// Builds views from the app's layout files (Resources/layout, beside the app), finding the
    /// layout's name and the views' ids in the app's Resource class.
    /// </summary>
    public class LayoutInflater : Java.Lang.Object
    {
        private static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";
        private readonly Context context;

        public LayoutInflater(Context context)
        {
            this.context = context;
        }

        public View Inflate(int resource, ViewGroup root)
        {
            var name = ResourceName("Layout", resource);
            var path = Path.Combine(AppContext.BaseDirectory, "Resources", "layout", name.ToLowerInvariant() + ".xml");
            var view = Build(XDocument.Load(path).Root);
            // With a root, Android's Inflate adds the view to it and returns the root, but this
            // stub returns the inflated view.
            root?.AddView(view);
            return view;
        }

        private View Build(XElement element)
        {
            var name = element.Name.LocalName;
            var typeName = name.Contains('.')
                ? string.Join(".", name.Split('.').Select(x => char.ToUpperInvariant(x[0]) + x.Substring(1)))
                : "Android.Widget." + name;
            var view = (View)Activator.CreateInstance(typeof(View).Assembly.GetType(typeName, true), context);
            // Apart from android:id, the element's attributes are not applied here, unlike
            // Android's inflater, which sets the view's properties from them.
            var id = (string)element.Attribute(AndroidNs + "id");
            if (id != null)
            {
                view.Id = ResourceId("Id", id.Substring(id.IndexOf('/') + 1));
            }
            foreach (var child in element.Elements())
            {
                ((ViewGroup)view).AddView(Build(child));
            }
            return view;
        }

        private FieldInfo[] ResourceFields(string kind)
        {
            var resource = context.GetType().Assembly.GetTypes().First(x => x.Name == "Resource" && x.DeclaringType == null);
            return resource.GetNestedType(kind).GetFields(BindingFlags.Public | BindingFlags.Static);
        }

        private string ResourceName(string kind, int value)
        {
            return ResourceFields(kind).First(x => x.IsLiteral && (int)x.GetRawConstantValue() == value).Name;
        }

        private int ResourceId(string kind, string name)
        {
            return (int)ResourceFields(kind).First(x => x.Name == name).GetRawConstantValue();
        }
    }

    public class Display : Java.Lang.Object
    {
        public SurfaceOrientation Rotation => Emulator.Rotation;
    }

    public interface IWindowManager : Runtime.IJavaObject
    {
        Display DefaultDisplay { get; }
    }

    internal class WindowManager : Java.Lang.Object, IWindowManager
    {
        public Display DefaultDisplay => new Display();
    }
}

namespace Android.Views.InputMethods
{
    public enum HideSoftInputFlags
    {
        None = 0
    }

    public enum ImeAction
    {
        Unspecified = 0,
        None = 1,
        Go = 2,
        Search = 3,
        Send = 4,
        Next = 5,
        Done = 6
    }

    public sealed class InputMethodManager : Java.Lang.Object
    {
        public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags)
        {
            Emulator.InputMethodEvents.Add("hide");
            // The hide is recorded in every case. The result only reflects whether a token was
            // given, not whether a keyboard was actually shown and then hidden.
            return windowToken != null;
        }
    }
}

namespace Android.Widget
{
    public enum ToastLength
    {
        Short = 0,
        Long = 1
    }

    public class Toast : Java.Lang.Object
    {
        private string text;
        private ToastLength duration;

        public static Toast MakeText(Context context, string text, ToastLength duration)
        {
            return new Toast { text = text, duration = duration };
        }

        public void Show()
        {
            lock (Emulator.Toasts)
            {
                Emulator.Toasts.Add((text, duration));
            }
        }
    }

    public class TextView : View
    {
        private string text;
        private EventHandler<EditorActionEventArgs> editorAction;
        private Func<ImeAction, bool> editorActionListener;

        public TextView(Context context) : base(context)
        {
        }

        public event EventHandler<Xamarin.Forms.TextChangedEventArgs> TextChanged;

        /// <summary>
        /// Handling the action replaces the listener that the view had, as on Android.
        /// </summary>
        public event EventHandler<EditorActionEventArgs> EditorAction
        {
            add
            {
                editorAction += value;
                editorActionListener = action =>
                {
                    var args = new EditorActionEventArgs(action);
                    editorAction?.Invoke(this, args);
                    return args.Handled;
                };
            }
            remove { editorAction -= value; }
        }

        public string Text
        {
            get { return text; }
            set
            {
                var old = text;
                text = value;
                // Only a real change raises TextChanged here. Android notifies its text listeners
                // on every text set, even when the new text equals the old.
                if (old != value)
                {
                    TextChanged?.Invoke(this, new Xamarin.Forms.TextChangedEventArgs(old, value));
                }
            }
        }

        public GravityFlags Gravity { get; set; }
        public ImeAction ImeOptions { get; set; }
        public InputTypes InputType { get; set; } = InputTypes.ClassText;
        public PaintFlags PaintFlags { get; set; } = PaintFlags.AntiAlias;
        public bool ShowSoftInputOnFocus { get; set; } = true;
        public bool SelectAllOnFocus { get; private set; }
        public bool AllCaps { get; private set; }

        public void SetSelectAllOnFocus(bool selectAllOnFocus)
        {
            SelectAllOnFocus = selectAllOnFocus;
        }

        public void SetAllCaps(bool allCaps)
        {
            AllCaps = allCaps;
        }

        internal void SetOnEditorActionListener(Func<ImeAction, bool> listener)
        {
            editorActionListener = listener;
        }

        /// <summary>
        /// The keyboard's action key, pressed by the user.
        /// </summary>
        public bool OnEditorAction(ImeAction actionCode)
        {
            return editorActionListener?.Invoke(actionCode) ?? false;
        }

        public class EditorActionEventArgs : EventArgs
        {
            public EditorActionEventArgs(ImeAction actionId)
            {
                ActionId = actionId;
            }

            public ImeAction ActionId { get; }
            public bool Handled { get; set; } = true;
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
        }
    }

    public abstract class CompoundButton : TextView
    {
        private bool isChecked;

        protected CompoundButton(Context context) : base(context)
        {
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public int ButtonDrawable { get; private set; }

        public bool Checked
        {
            get { return isChecked; }
            set
            {
                if (isChecked != value)
                {
                    isChecked = value;
                    CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
                }
            }
        }

        public void SetButtonDrawable(int resId)
        {
            ButtonDrawable = resId;
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked)
            {
                IsChecked = isChecked;
            }

            public bool IsChecked { get; }
        }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context)
        {
        }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context)
        {
        }

        public Drawable Drawable { get; private set; }

        public void SetImageDrawable(Drawable drawable)
        {
            Drawable = drawable;
        }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context)
        {
        }

        public GravityFlags Gravity { get; private set; }

        public void SetGravity(GravityFlags gravity)
        {
            Gravity = gravity;
        }
    }
}

// Stand-in for CarouselView.FormsPlugin, which NuGet does not serve: a Forms view that shows the
// item at Position (a view, as the app gives it) and moves on a swipe, raising Scrolled and
// PositionSelected. Xamarin.Forms' own CarouselView leaves its items to the platform's renderer,
// so this one holds the shown item itself.
using System;
using System.Collections;
using System.Linq;
using Xamarin.Forms;

namespace CarouselView.FormsPlugin.Abstractions
{
    public enum CarouselViewOrientation
    {
        Horizontal,
        Vertical
    }

    public class PositionSelectedEventArgs : EventArgs
    {
        public int NewValue { get; set; }
    }

    public class ScrolledEventArgs : EventArgs
    {
        public double NewValue { get; set; }
    }

    public class CarouselViewControl : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(CarouselViewControl), null,
            propertyChanged: (bindable, oldValue, newValue) => ((CarouselViewControl)bindable).ShowPosition());

        public static readonly BindableProperty PositionProperty = BindableProperty.Create(nameof(Position), typeof(int), typeof(CarouselViewControl), 0, BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) => ((CarouselViewControl)bindable).OnPositionChanged());

        public event EventHandler<PositionSelectedEventArgs> PositionSelected;
        public event EventHandler<ScrolledEventArgs> Scrolled;

        public CarouselViewControl()
        {
            foreach (var direction in new[] { SwipeDirection.Left, SwipeDirection.Right, SwipeDirection.Up, SwipeDirection.Down })
            {
                var swipe = new SwipeGestureRecognizer { Direction = direction };
                swipe.Swiped += (s, e) => Swipe(e.Direction);
                GestureRecognizers.Add(swipe);
            }
        }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public int Position
        {
            get { return (int)GetValue(PositionProperty); }
            set { SetValue(PositionProperty, value); }
        }

        /// <summary>
        /// Stored but never read, so no spacing is drawn; the plugin's renderer uses it as the gap
        /// between pages.
        /// </summary>
        public int InterPageSpacing { get; set; }

        public CarouselViewOrientation Orientation { get; set; }

        private int Count => ItemsSource?.Cast<object>().Count() ?? 0;

        private void Swipe(SwipeDirection direction)
        {
            bool horizontal = direction == SwipeDirection.Left || direction == SwipeDirection.Right;
            if (horizontal != (Orientation == CarouselViewOrientation.Horizontal))
            {
                return;
            }
            int step = direction == SwipeDirection.Left || direction == SwipeDirection.Up ? 1 : -1;
            int target = Position + step;
            if (target >= 0 && target < Count)
            {
                // Fires once per swipe with a fixed ±100 before Position moves; the plugin reports
                // scroll progress while the drag goes on.
                Scrolled?.Invoke(this, new ScrolledEventArgs { NewValue = 100.0 * step });
                Position = target;
            }
        }

        private void OnPositionChanged()
        {
            ShowPosition();
            PositionSelected?.Invoke(this, new PositionSelectedEventArgs { NewValue = Position });
        }

        private void ShowPosition()
        {
            // Non-view items show nothing; the plugin builds them through its item template.
            Content = ItemsSource?.Cast<object>().ElementAtOrDefault(Position) as View;
        }
    }
}

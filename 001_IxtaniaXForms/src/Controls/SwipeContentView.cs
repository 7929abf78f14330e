/*
 * A content view that swipes left to uncover an action area on its right. Its private grid
 * template places the action view at the end, with an item container on top holding the content
 * and a transparent gesture surface. When the template gets its parent, it passes those parts to
 * SetTemplateParts. Horizontal scrolls narrow or widen the container, and releasing it snaps open
 * or closed. Tapping the uncovered action closes the view and raises Action with the binding
 * context.
 */
using System;
using System.Threading;
using CarouselView.FormsPlugin.Abstractions;
using Xamarin.Forms;

namespace Ixtania.XForms.Controls
{
	public class SwipeContentView : ContentView
	{
		public static readonly BindableProperty ActionContentProperty =
			BindableProperty.Create(nameof(ActionContent), typeof(View), typeof(SwipeContentView), null, BindingMode.OneWay);

		public View ActionContent
		{
			get { return (View)GetValue(ActionContentProperty); }
			set { SetValue(ActionContentProperty, value); }
		}

		public event EventHandler Tap;
		public event EventHandler<ActionEventArgs> Action;
		public event EventHandler Swiped;

		/// <summary>
		/// Full container width, recorded at every layout pass and used as the closed width.
		/// </summary>
		private double mItemContainerWidth;

		/// <summary>
		/// Written when the action is shown or hidden.
		/// </summary>
		private bool mIsActionVisible;

		private View mActionView;

		private Layout mItemContainer;

		private GestureFrame mGestureReceiver;

		public SwipeContentView()
		{
			ControlTemplate = new ControlTemplate(typeof(SwipeContentViewTemplate));
		}

		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();
		}

		private void SetTemplateParts(
			Layout itemContainer, 
			GestureFrame gestureReceiver,
			View actionView)
		{
			this.mItemContainer = itemContainer;
			this.mGestureReceiver = gestureReceiver;
			this.mActionView = actionView;

			// A tap on the gesture surface is forwarded as this view's Tap event.
			this.mGestureReceiver.Tap += (s, e) => {
				this.Tap?.Invoke(this, null);
			};

			// Each horizontal scroll step is passed to Slide as a distance.
			this.mGestureReceiver.ScrollX += (s, e) => {
				this.Slide(e);
			};

			this.mGestureReceiver.ScrollXEnded += (s, e) => {
				this.CompleteSlide();
			};

			// When the gesture surface loses focus, the action closes.
			this.mGestureReceiver.GestureUnfocused += (s, e) => {
				this.HideAction();
			};

			var tapActionReceiver = new TapGestureRecognizer(v => {
				this.HideAction();
				this.Action?.Invoke(this, new ActionEventArgs(this.BindingContext));
			}){ 
				NumberOfTapsRequired = 1
			};
			this.mActionView.GestureRecognizers.Add(tapActionReceiver);
		}

		private void ShowAction()
		{
			try 
			{
				var newBounds = this.mItemContainer.Bounds;
				// The open width is the full width minus the action width, which exposes exactly
				// the action view.
				newBounds.Width = mItemContainerWidth - this.mActionView.Width;

				Device.BeginInvokeOnMainThread(() =>
				{
					this.mItemContainer.LayoutTo(newBounds, 250);
				});
				this.mIsActionVisible = true;
				// Swiped is raised only when the action opens, not when it closes.
				this.Swiped?.Invoke(this, null);
			} 
			catch 
			{
				return;
			}
		}

		private void HideAction()
		{

			try 
			{
				var newBounds = this.mItemContainer.Bounds;
				newBounds.Width = mItemContainerWidth;

				Device.BeginInvokeOnMainThread(() =>
				{
					this.mItemContainer.LayoutTo(newBounds, 250);
				});
				this.mIsActionVisible = false;
			} 
			catch 
			{
				return;
			}
		}

		private async void Slide(float distance)
		{
			Monitor.Enter(this);
			var newBounds = this.mItemContainer.Bounds;
			if (distance > 0) 
			{
				// A positive distance narrows the container but never below the open width; for
				// example, full width 300 and action 80 give a floor of 220.
				newBounds.Width = Math.Max(newBounds.Width - distance, mItemContainerWidth - this.mActionView.Width);
			} 
			else 
			{
				// A negative distance widens the container but never beyond the full width.
				newBounds.Width = Math.Min(newBounds.Width - distance, mItemContainerWidth);
			}

			Device.BeginInvokeOnMainThread(async () =>
			{
				// A duration of 1 makes the move follow the finger almost at once.
				await this.mItemContainer.LayoutTo(newBounds, 1);
			});
			Monitor.Exit(this);
		}

		private void CompleteSlide()
		{
			var bounds = this.mItemContainer.Bounds;
			// This is the uncovered fraction of the action. With 300 and 80, width 270 gives
			// 0.375, so it hides; width 260 gives 0.5, so it shows.
			if ((mItemContainerWidth - bounds.Width) / this.mActionView.Width < 0.5) 
			{
				HideAction();
			} 
			else 
			{
				ShowAction();
			}
		}

		protected override void LayoutChildren(double x, double y, double width, double height)
		{
			base.LayoutChildren(x, y, width, height);
			// Depends on SetTemplateParts having already supplied the container.
			mItemContainerWidth = this.mItemContainer.Width;
		}

		private class SwipeContentViewTemplate : Grid
		{
			private bool mIsActionVisible;

			private ContentView mActionView;

			private Grid mItemContainer;
			private ContentPresenter mPresenter;
			private GestureFrame mGestureReceiver;

			public SwipeContentViewTemplate()
			{
				this.IsClippedToBounds = true;

				var actionView = new ContentView();
				actionView.HorizontalOptions = LayoutOptions.EndAndExpand;
				// The action view takes its context from the template parent's binding context, so
				// the action content binds to the same item.
				actionView.SetBinding(BindingContextProperty,
									  new TemplateBinding("Parent.BindingContext", BindingMode.Default));
				actionView.SetBinding(ContentView.ContentProperty, 
									  new TemplateBinding("ActionContent", BindingMode.Default));
				this.mActionView = actionView;
				// The action view is added first and the item container second, so the container
				// covers it until it narrows.
				this.Children.Add(actionView);

				this.mItemContainer = new Grid();
				mPresenter = new ContentPresenter();
				mItemContainer.Children.Add(mPresenter);

				this.mGestureReceiver = new GestureFrame() { 
					BackgroundColor = Color.Transparent
				};
				// The transparent gesture surface sits above the presenter, so it receives the
				// touches.
				this.mItemContainer.Children.Add(mGestureReceiver);
				this.Children.Add(this.mItemContainer);
			}

			protected override void OnParentSet()
			{
				base.OnParentSet();

				// The parts are handed over only when the parent is a SwipeContentView.
				if (this.Parent is SwipeContentView)
				{
					((SwipeContentView)this.Parent).SetTemplateParts(
						mItemContainer, 
						mGestureReceiver, 
						mActionView);
				}
			}
		}

		/// <summary>
		/// Carries the binding context of the swiped view when Action is raised.
		/// </summary>
		public class ActionEventArgs : EventArgs
		{
			public ActionEventArgs(object parameter)
			{
				this.Parameter = parameter;
			}

			public object Parameter { get; private set; }
		}
	}
}

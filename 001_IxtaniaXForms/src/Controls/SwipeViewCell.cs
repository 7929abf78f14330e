/*
 * A list cell that listens to the Tap event of a SwipeContentView child. On a tap it raises the
 * cell's Tapped handling and selects this cell's binding context in the parent ListView.
 */
using System;
using Xamarin.Forms;

namespace Ixtania.XForms.Controls
{
	public class SwipeViewCell : ViewCell
	{
		public SwipeViewCell() : base()
		{
			
		}

		private void TapHandler(object sender, EventArgs e)
		{
			OnTapped();
			if (this.Parent is ListView)
			{
				((ListView)this.Parent).SelectedItem = this.BindingContext;
			}
		}

		protected override void OnChildAdded(Element child)
		{
			base.OnChildAdded(child);

			if (child is SwipeContentView)
			{
				((SwipeContentView)child).Tap += TapHandler;
			}
		}

		protected override void OnChildRemoved(Element child)
		{
			base.OnChildRemoved(child);

			if (child is SwipeContentView)
			{
				((SwipeContentView)child).Tap -= TapHandler;
			}
		}
	}
}

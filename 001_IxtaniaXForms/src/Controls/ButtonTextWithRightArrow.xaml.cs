/*
 * Wraps a label in a tappable view: Text reads and writes the label's text, and tapping anywhere
 * on the view raises OnClick when someone has subscribed to it.
 */
using Xamarin.Forms;

namespace Ixtania.XForms.Controls
{
	public partial class ButtonTextWithRightArrow : ContentView
	{
		public delegate void OnElementClicked();
		public event OnElementClicked OnClick;

		public string Text
		{
			get
			{
				return lblTitle.Text;
			}
			set
			{
				lblTitle.Text = value;
			}
		}

		public ButtonTextWithRightArrow ()
		{
			InitializeComponent();
			GestureRecognizers.Add(new TapGestureRecognizer
			{
				Command = new Command(() =>
				{
					OnClick?.Invoke();
				})
			});
		}
	}
}

/*
 * A label with a fixed link color whose NavigateCommand runs on a tap. Each time the command
 * changes, the previous tap recognizer is swapped for a new one.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace Ixtania.XForms.Controls
{
	public class UnderlinedLabel : Label
	{

		public static readonly BindableProperty NavigateCommandProperty =
			BindableProperty.Create(
				nameof(NavigateCommand),
				typeof(ICommand),
				typeof(UnderlinedLabel),
				default(Object));

		TapGestureRecognizer _tapGestureRecognizer;

		public UnderlinedLabel()
		{
			// The color is set once in the constructor, so a TextColor assigned later overrides
			// it.
			TextColor = Color.FromHex("#0446af");
		}

		public ICommand NavigateCommand
		{
			get { return (ICommand)GetValue(NavigateCommandProperty); }
			set { SetValue(NavigateCommandProperty, value); }
		}


	    protected override void OnPropertyChanged(string propertyName = null)
	    {
	        base.OnPropertyChanged(propertyName);

	        if (propertyName == nameof(NavigateCommand))
	        {
		        if (_tapGestureRecognizer != null)
		        {
			        // The previous recognizer is removed first so only one tap recognizer, for the
			        // current command, stays attached.
			        GestureRecognizers.Remove(_tapGestureRecognizer);
		        }

		        // A new recognizer is added even when the command is null.
		        _tapGestureRecognizer = new TapGestureRecognizer
		        {
			        Command = NavigateCommand
		        };
				GestureRecognizers.Add(_tapGestureRecognizer);
			}
	    }

	}
}

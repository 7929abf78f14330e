/*
 * Shows a centered black label whose text binds to the binding context's Title, inside a white
 * view whose background binds to its Background.
 */
using Xamarin.Forms;

namespace Ixtania.XForms.Controls  
{
    public class TestView : ContentView
    {
        public  TestView ()
        {
			BackgroundColor = Color.White;

			var titleLabel = new Label {
				HorizontalTextAlignment = TextAlignment.Center,
				TextColor = Color.Black,
			};
			titleLabel.SetBinding (Label.TextProperty, "Title");  
			// A Background value from the binding context replaces the white set above.
			this.SetBinding (Xamarin.Forms.VisualElement.BackgroundColorProperty, "Background");

			var stack = new StackLayout();
				stack.VerticalOptions = LayoutOptions.CenterAndExpand;
				stack.Children.Add(titleLabel);
				Content = stack;
        }

    
    }
}

/*
 * Shows a restricted block's name above a bold, blue, size-16 underlined label with its text. The
 * label's NavigateCommand calls Linker.FollowLink with the block's RedirectTo, plus RedirectData
 * whose first value is that target's string form.
 */
using Ixtania.XForms.ViewModels.InfoBlocks;
using Xamarin.Forms;
using Ixtania.XForms.Data.Interfaces.Common.Model;
using Ixtania.XForms.Utils.Enum;
using Ixtania.XForms.Utils;

namespace Ixtania.XForms.Controls.InfoBlocks
{
    public class RestrictedInfoControl : StackLayout
    {
        public RestrictedInfo Info{ get; private set;}

        public RestrictedInfoControl(RestrictedInfo restrictedInfo)
        {
            this.IsClippedToBounds=true;
            this.HorizontalOptions = LayoutOptions.FillAndExpand;
            this.VerticalOptions = LayoutOptions.FillAndExpand;
            this.Padding = new Thickness(15,0,10,0);

            this.Info = restrictedInfo;

            this.Children.Add (new Label {
                Text=Info.Name,
            });

            this.Children.Add(new UnderlinedLabel
            {
                TextColor = Color.FromHex("#0446af"),
                Text = Info.Text,
                FontSize = 16,
                FontAttributes = FontAttributes.Bold,
                NavigateCommand = new Command(()=>Linker.FollowLink(Info.RedirectTo,new RedirectData(Info.RedirectTo.ToString(),"","TESTNAME"))),
            });
        }
    }
}

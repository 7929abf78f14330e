/*
 * Shows a help block's name as a title. A single tap opens an alert with the block's Title, its
 * Text and an OK button, on the last page in App.Current.Navigation's stack, which is the page
 * currently on top.
 */
using System.Linq;
using Ixtania.XForms.Localization;
using Ixtania.XForms.ViewModels.InfoBlocks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Ixtania.XForms.Controls.InfoBlocks
{
    public partial class HelpDisplay : ContentView
    {
        public HelpInfo Info{ get; private set;}
        public HelpDisplay(HelpInfo info)
        {
            InitializeComponent();

            this.Info = info;
            this.lblTitle.Text = info.Name;
            this.GestureRecognizers.Add(new TapGestureRecognizer
            {
                NumberOfTapsRequired=1,
                Command = new Command(()=>{
                    App.Current.Navigation.NavigationStack.LastOrDefault().DisplayAlert(Info.Title, Info.Text, TextResources.Global_Ok);
                })
            });
        }
    }
}

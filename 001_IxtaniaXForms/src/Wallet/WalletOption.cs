using Ixtania.XForms.Data.Interfaces.Wallet;
using Xamarin.Forms;

namespace Ixtania.XForms.Wallet
{
    /// <summary>
    /// One watch level of the wallet, bound to its WalletServicesModel: one of a group of radio
    /// buttons, enabled when the level is available, and marking the model selected when chosen.
    /// </summary>
    public class WalletOption : RadioButton
    {
        public WalletOption()
        {
            GroupName = "WalletOptions";
            this.SetBinding(ContentProperty, nameof(WalletServicesModel.Descripcion));
            CheckedChanged += (s, e) =>
            {
                if (BindingContext is WalletServicesModel option)
                {
                    option.Seleccionado = e.Value ? "1" : "0";
                }
            };
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (BindingContext is WalletServicesModel option)
            {
                IsEnabled = option.Disponible == "1";
                IsChecked = option.Seleccionado == "1";
            }
        }
    }
}

/*
 * Declares adding an entry to the wallet from a request model and reading the wallet by nif.
 */
using System.Threading.Tasks;

namespace Ixtania.XForms.Data.Interfaces.Wallet
{
    public interface IWalletService
	{
		Task<WalletResult> AddToWallet(WalletRequestModel model);

        Task<WalletResult> GetFromWallet(string nif);
	}
}

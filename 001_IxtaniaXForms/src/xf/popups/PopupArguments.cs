/*
 * Pairs a popup with a TaskCompletionSource whose task is what callers await. SetResult uses
 * TrySetResult, so only the first result counts and later calls are ignored instead of throwing.
 */
using System.Threading.Tasks;

namespace xf.popups
{
    public class PopupArguments
    {
        public PopupBase Popup { get; }
        public TaskCompletionSource<bool> Result { get; }

        public PopupArguments(PopupBase popup)
        {
            Popup = popup;
            Result = new TaskCompletionSource<bool>();
        }

        public void SetResult(bool result)
        {
            Result.TrySetResult(result);
        }
    }
}

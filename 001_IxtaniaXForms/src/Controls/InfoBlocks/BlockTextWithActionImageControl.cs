/*
 * Builds a horizontal, clipped row around one TextInfoControl for a text block, and calls a
 * callback with that block when tapped. The constructor stores the block and the callback, adds
 * the inner control, then registers a single-tap handler on the row. The helper registers the same
 * handler on the inner control.
 */
using Ixtania.XForms.ViewModels.InfoBlocks;
using Xamarin.Forms;

namespace Ixtania.XForms.Controls.InfoBlocks
{
    public class BlockTextWithActionImageControl<TBlockTypeInfo>: StackLayout where TBlockTypeInfo : TextInfo
    {
        public TBlockTypeInfo Info { get; private set; }
        public delegate void OnTapAction(TBlockTypeInfo textBlock);
        /// <summary>
        /// Read when a tap happens, not when the handlers are built, so assigning a new delegate
        /// here changes what later taps run. It must be non-null by then, because Invoke is called
        /// on it directly.
        /// </summary>
        public OnTapAction action;

        public BlockTextWithActionImageControl(TBlockTypeInfo textBlock, OnTapAction tapAction, string imageUrl = "")
        {
            Info = textBlock;
            this.IsClippedToBounds = true;
            action = tapAction;
            this.Orientation = StackOrientation.Horizontal;
            this.HorizontalOptions = LayoutOptions.FillAndExpand;
            this.Children.Add(
                AddBlockTextControlToView(textBlock, imageUrl));
            this.GestureRecognizers.Add(new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1,
                Command = new Command(() => action.Invoke(Info))
            });
        }

        TextInfoControl AddBlockTextControlToView(TBlockTypeInfo textBlock, string imageUrl)
        {
            var info = new TextInfoControl(textBlock, imageUrl)
            {
                Padding = new Thickness(20, 10)
            };
            info.GestureRecognizers.Add(new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1,
                Command = new Command(() => action.Invoke(Info))
            });

            return info;
        }
    }
}

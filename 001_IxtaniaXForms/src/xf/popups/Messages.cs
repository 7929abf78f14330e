namespace xf.popups
{
    /// <summary>
    /// Message keys for popups, sent through the messaging centre.
    /// </summary>
    public static class Messages
    {
        /// <summary>
        /// Display popup message, if possible execute <see href="SlideOverKit.ISlideOverKitControl.ShowMenu"></see> method)
        /// </summary>
        public const string DisplayPopupMessage = "xf.popups.DisplayPopup";
    }
}

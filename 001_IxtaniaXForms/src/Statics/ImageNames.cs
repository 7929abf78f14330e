/*
 * Holds the file names of the image resources, keyed by role. The fields are static readonly
 * rather than const, so other code reads their values at run time. Some roles share a file.
 * MENU_VERTICAL_LINES_WHITE and SLIDE_OUT both name "slideoutFull.png", and
 * MENU_VERTICAL_SEMILINES_WHITE and SEMI_SLIDE_OUT both name "slideout.png". Changing one of those
 * entries therefore does not change its twin. Entries are looked up by role, so a role's name need
 * not match its file: EXCLAMATION, for instance, points at "about.png". Each value must match a
 * bundled image file name on every platform.
 */
namespace Ixtania.XForms.Statics
{
    public static class ImageNames
    {
        /// <summary>
        /// CONTACT_TEMP reuses the home image.
        /// </summary>
        public static readonly string CONTACT_TEMP = "home.png";
        public static readonly string PAGE_SELECTED_ICON = "selected_circle.png";
        public static readonly string PAGE_UNSELECTED_ICON = "unselected_circle.png";
        public static readonly string PHONE_ICON = "phoneIcon.png";
        public static readonly string WEBLINK_ICON = "webIcon.png";
        public static readonly string FAX_ICON = "faxIcon.png";
        public static readonly string EMAIL_ICON = "emailIcon.png";
        public static readonly string DIRECTION_ICON = "markerIcon.png";
        public static readonly string WELCOME_BACKGROUND_01 = "Welcome01.jpg";
        public static readonly string CLEAR_ICON = "clearIcon.png";
        public static readonly string WELCOME_BACKGROUND_02 = "Welcome02.jpg";
        public static readonly string WELCOME_BACKGROUND_03 = "Welcome03.jpg";
        public static readonly string WELCOME_BACKGROUND_04 = "Welcome04.jpg";
        public static readonly string EXCLAMATION_BLUE = "ExclamationBlue.png";
        public static readonly string QUESTION_BLUE = "QuestionBlue.png";
        public static readonly string LOGO_APP = "logoApp.png";
        public static readonly string LOGO_APP_WHITE = "logoAppWhite.png";
        public static readonly string BACK_ICON = "backIcon.png";
        public static readonly string LOGO_MENU = "logoMenu.png";
        public static readonly string LOGO_IXTANIA = "logoixtania.png";
        public static readonly string APP_ICON = "icon.png";
        public static readonly string MENU_VERTICAL_DOTS = "ellipsisv.png";
        public static readonly string MENU_VERTICAL_DOTS_WHITE = "ellipsisvWhite.png";
        /// <summary>
        /// Same file as SLIDE_OUT.
        /// </summary>
        public static readonly string MENU_VERTICAL_LINES_WHITE = "slideoutFull.png";
        public static readonly string MENU_PLUS_WHITE = "plusIconWhite.png";
        /// <summary>
        /// Same file as SEMI_SLIDE_OUT.
        /// </summary>
        public static readonly string MENU_VERTICAL_SEMILINES_WHITE = "slideout.png";
        public static readonly string ADD_WHITE = "addIconWhite.png";
        public static readonly string SETTINGS = "settings.png";
        public static readonly string SEARCH = "search.png";
        public static readonly string SEARCH_WHITE = "searchWhite.png";
        public static readonly string COMPANY_WHITE = "companyWhite.png";
        public static readonly string EXCLAMATION = "about.png";
        public static readonly string SORT_ASC = "sortasc.png";
        public static readonly string SORT_DESC = "sortdesc.png";
        public static readonly string UP_GREEN = "up_green.png";
        public static readonly string DOWN_GREEN = "down_green.png";
        public static readonly string UP_RED = "up_red.png";
        public static readonly string DOWN_RED = "down_red.png";
        public static readonly string ARROW_DOWN_WHITE = "chevrondownWhite.png";
        public static readonly string HELP_ICON = "questionCircle.png";
        public static readonly string HELP_MENU_ICON = "help.png";
        public static readonly string COMPANY_ICON = "company.png";
        public static readonly string USER_ICON = "user.png";
        public static readonly string USER_WHITE = "userWhite.png";
        public static readonly string MY_DATA = "userData.png";
        public static readonly string SLIDE_OUT = "slideoutFull.png";
        public static readonly string SEMI_SLIDE_OUT = "slideout.png";
        public static readonly string EXIT = "exitIcon.png";
        public static readonly string CHECK_ON = "checkOn.png";
        public static readonly string CHECK_OFF = "checkOff.png";
        public static readonly string CHECK_ON_DISABLED = "checkOnDisabled.png";
        public static readonly string CHECK_OFF_DISABLED = "checkOffDisabled.png";
    }
}

/*
 * Holds two enums; Link pins explicit numbers 0 to 8 and tags each member with a Description
 * repeating its own name.
 */
using System;
using System.ComponentModel;

namespace Ixtania.XForms.Utils.Enum
{
    public enum LocationTabbedEnum
    {
        MAPA,
        LISTA      
    }

    public enum Link
    {
        /// <summary>
        /// TO_NOWHERE is zero, so an unset Link value equals it.
        /// </summary>
        [Description("TO_NOWHERE")]
        TO_NOWHERE = 0,

        [Description("TO_FICHA_ADM")]
        TO_FICHA_ADM = 1,

        [Description("TO_INF_ADM")]
        TO_INF_ADM = 2,

        [Description("TO_FICHA_EMP")]
        TO_FICHA_EMP = 3,

        [Description("TO_INF_EMP")]
        TO_INF_EMP = 4,

        [Description("TO_REGISTER")]
        TO_REGISTER = 5,

        [Description("TO_CLIENT_RENEW")]
        TO_CLIENT_RENEW = 6,

        [Description("TO_CLIENT")]
        TO_CLIENT = 7,

        [Description("TO_CHANGE_PASS")]
        TO_CHANGE_PASS = 8
    }
}

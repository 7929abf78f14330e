/*
 * A named action with its list of code-value parameters.
 */
using System.Collections.Generic;

namespace Ixtania.XForms.Data.Interfaces.GenericValueStructure
{
	public class ActionData
    {
        public string Action { get; set; }
        /// <summary>
        /// Starts as an empty list, so adding parameters needs no null check.
        /// </summary>
        public IList<ActionParam> Params { get; set; } = new List<ActionParam>();
    }
    public class ActionParam
    {
        public string CODE { get; set; }
        public string VALOR { get; set; }
    }
}

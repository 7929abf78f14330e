/*
 * Info group that adds a group text, a help text, a header and a list of scale values to the base
 * group.
 */
using System.Collections.Generic;
using Ixtania.XForms.Data.Interfaces.GenericValueStructure;

namespace Ixtania.XForms.ViewModels.InfoBlocks
{
    public class TitledInfoGroup : InfoGroup
    {
        public TitledInfoGroup() : base()
        {
        }

        public string GroupText { get; set; }

        public string Help { get; set; }
        public IList<ScaleValue> Escala { get; set; }

        public Cabecera Cabecera { get; set; }

    }
}

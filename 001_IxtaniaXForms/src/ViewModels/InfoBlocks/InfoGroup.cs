/*
 * Base for groups of blocks and nested groups, each carrying a nesting Level. Assigning
 * InfoElements renumbers every InfoGroup in the new list, recursively, relative to this group's
 * Level at that moment; adding to the list afterwards changes no levels.
 */
using Ixtania.XForms.Data.Interfaces.GenericValueStructure;
using System.Collections.Generic;

namespace Ixtania.XForms.ViewModels.InfoBlocks
{
    public abstract class InfoGroup : IInfoElement
    {
        private List<IInfoElement> elements;

        public InfoGroup()
        {
            this.InfoElements = new List<IInfoElement>();
        }

        public int Level { get; set; }
        public List<IInfoElement> InfoElements
        {
            get => elements;
            set
            {
                if (value != null)
                {
                    var currentLevel = this.Level;
                    SetInnerLevel(value, currentLevel);
                }
                elements = value;
            }
        }

        /// <summary>
        /// Example: a group at Level 2 assigned [A], where A holds B, gives A Level 3 and B Level
        /// 4; elements that are not groups are skipped.
        /// </summary>
        private static void SetInnerLevel(List<IInfoElement> value, int currentLevel)
        {
            currentLevel++;
            foreach (var p in value)
            {
                if (p is InfoGroup)
                {
                    var element = (InfoGroup)p;
                    element.Level = currentLevel;
                    SetInnerLevel(element.InfoElements, currentLevel);
                }
            }
        }
    }
}
